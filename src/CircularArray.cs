/// <summary>
/// A ring of fixed size. Index 0 is the head; a negative index counts back from the end, so -1
/// is the element just before the head. SetHead(-1) makes that element the new [0].
/// </summary>
public class CircularArray<T> {

	T[] items;
	int head;

	public CircularArray (int size) {
		items = new T[size];
		head = 0;
	}

	public T this[int index] {
		get { return items[realIndex(index)]; }
		set { items[realIndex(index)] = value; }
	}

	/// <summary>
	/// Moves the head by offset places.
	/// </summary>
	public void SetHead (int offset) {
		head = realIndex(offset);
	}

	public int GetSize () {
		return items.Length;
	}

	int realIndex (int index) {
		int size = items.Length;
		return ((head + index) % size + size) % size;
	}
}
