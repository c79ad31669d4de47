// Replacement for the EnhancedScroller list view library: a vertical list that asks its delegate for rows and keeps cells only for the rows in view.
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace EnhancedUI.EnhancedScroller
{
    public interface IEnhancedScrollerDelegate
    {
        int GetNumberOfCells(EnhancedScroller scroller);
        float GetCellViewSize(EnhancedScroller scroller, int dataIndex);
        EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex);
    }

    // Base of a row's view; the scroller keeps copies of the prefab and reuses them.
    public class EnhancedScrollerCellView : MonoBehaviour
    {
        public int dataIndex;
        internal EnhancedScrollerCellView prefab;   // the prefab this copy was made from
    }

    // Rows top to bottom; the scroll position is from the list's top to the view's (viewportSize high).
    // Rows in view have an active child cell "Cell_<dataIndex>". Synced both ways with the ScrollRect here.
    public class EnhancedScroller : MonoBehaviour
    {
        public enum TweenType { immediate, easeInOutQuad }

        public float viewportSize = 1600;

        public IEnhancedScrollerDelegate Delegate { get; set; }

        ScrollRect scrollRect;
        float[] rowTops = new float[0];
        float[] rowSizes = new float[0];
        float scrollPosition;
        bool syncing;
        readonly Dictionary<int, EnhancedScrollerCellView> activeCells = new Dictionary<int, EnhancedScrollerCellView>();
        readonly List<EnhancedScrollerCellView> recycledCells = new List<EnhancedScrollerCellView>();

        void Awake() => GetScrollRect();

        public ScrollRect GetScrollRect()
        {
            if (scrollRect == null)
            {
                scrollRect = GetComponent<ScrollRect>();
                if (scrollRect != null) scrollRect.onValueChanged.AddListener(OnScrollRectChanged);
            }
            return scrollRect;
        }

        float ScrollSize
        {
            get
            {
                int n = rowTops.Length;
                float total = n == 0 ? 0 : rowTops[n - 1] + rowSizes[n - 1];
                return Math.Max(0, total - viewportSize);
            }
        }

        // Asks the delegate for the rows again, recycles every cell, stops a jump and shows the top.
        public void ReloadData()
        {
            int count = Delegate == null ? 0 : Delegate.GetNumberOfCells(this);
            rowTops = new float[count];
            rowSizes = new float[count];
            float top = 0;
            for (int i = 0; i < count; i++)
            {
                rowTops[i] = top;
                rowSizes[i] = Delegate.GetCellViewSize(this, i);
                top += rowSizes[i];
            }
            foreach (int dataIndex in new List<int>(activeCells.Keys)) Recycle(dataIndex);
            DOTween.Kill(this);
            SetScrollPosition(0);
        }

        // A copy of the prefab under this object, recycled if one of it is there.
        public EnhancedScrollerCellView GetCellView(EnhancedScrollerCellView cellPrefab)
        {
            recycledCells.RemoveAll(c => c == null);
            EnhancedScrollerCellView cell = recycledCells.Find(c => c.prefab == cellPrefab);
            if (cell != null)
            {
                recycledCells.Remove(cell);
                return cell;
            }
            cell = Instantiate(cellPrefab, transform);
            cell.prefab = cellPrefab;
            return cell;
        }

        // Scrolls so that the row is the first in view (clamped to the scroll range).
        public void JumpToDataIndex(int dataIndex, float scrollerOffset = 0, float cellOffset = 0, bool useSpacing = true,
            TweenType tweenType = TweenType.immediate, float tweenTime = 0, Action jumpComplete = null)
        {
            if (rowTops.Length == 0) return;
            dataIndex = Math.Max(0, Math.Min(dataIndex, rowTops.Length - 1));
            float target = rowTops[dataIndex] + cellOffset * rowSizes[dataIndex] - scrollerOffset * viewportSize;
            target = Math.Max(0, Math.Min(target, ScrollSize));
            DOTween.Kill(this);
            if (tweenType == TweenType.immediate || tweenTime <= 0)
            {
                SetScrollPosition(target);
                jumpComplete?.Invoke();
                return;
            }
            Tweener tween = DOTween.To(this, tweenTime, () =>
            {
                float from = scrollPosition;
                return k =>
                {
                    float eased = k < 0.5f ? 2 * k * k : 1 - (2 - 2 * k) * (2 - 2 * k) / 2;   // easeInOutQuad
                    SetScrollPosition(DOTween.Lerp(from, target, eased));
                };
            });
            if (jumpComplete != null) tween.OnComplete(() => jumpComplete());
        }

        public int StartDataIndex
        {
            get
            {
                for (int i = 0; i < rowTops.Length; i++)
                {
                    if (rowTops[i] + rowSizes[i] > scrollPosition) return i;
                }
                return 0;
            }
        }

        public void SetPositionZ(float z)
        {
            Vector3 p = transform.localPosition;
            transform.localPosition = new Vector3(p.x, p.y, z);
        }

        void OnScrollRectChanged(Vector2 value)
        {
            if (syncing) return;
            scrollPosition = Math.Max(0, Math.Min((1 - scrollRect.verticalNormalizedPosition) * ScrollSize, ScrollSize));
            RefreshCells();
        }

        void SetScrollPosition(float position)
        {
            scrollPosition = Math.Max(0, Math.Min(position, ScrollSize));
            ScrollRect rect = GetScrollRect();
            if (rect != null)
            {
                float size = ScrollSize;
                syncing = true;
                rect.verticalNormalizedPosition = size > 0 ? 1 - scrollPosition / size : 1;
                syncing = false;
            }
            RefreshCells();
        }

        // Recycles the cells of rows that left the view and asks the delegate for rows that came into it.
        void RefreshCells()
        {
            int first = StartDataIndex;
            int last = first - 1;
            while (last + 1 < rowTops.Length && rowTops[last + 1] < scrollPosition + viewportSize) last++;
            foreach (int dataIndex in new List<int>(activeCells.Keys))
            {
                if (dataIndex < first || dataIndex > last) Recycle(dataIndex);
            }
            if (Delegate == null) return;
            for (int i = first; i <= last; i++)
            {
                if (activeCells.TryGetValue(i, out EnhancedScrollerCellView shown) && shown != null)
                {
                    Place(shown, i);
                    continue;
                }
                EnhancedScrollerCellView cell = Delegate.GetCellView(this, i, i);
                if (cell == null) continue;
                cell.name = "Cell_" + i;
                cell.dataIndex = i;
                activeCells[i] = cell;
                Place(cell, i);
                cell.gameObject.SetActive(true);
            }
        }

        void Place(EnhancedScrollerCellView cell, int dataIndex)
        {
            Vector3 p = cell.transform.localPosition;
            cell.transform.localPosition = new Vector3(p.x, scrollPosition - rowTops[dataIndex], p.z);
        }

        void Recycle(int dataIndex)
        {
            EnhancedScrollerCellView cell = activeCells[dataIndex];
            activeCells.Remove(dataIndex);
            if (cell == null) return;
            cell.gameObject.SetActive(false);
            recycledCells.Add(cell);
        }
    }
}
