/*
 * On Start, tints whichever of Image, Text, SpriteRenderer and ParticleSystem sit on this object
 * with one static GameConfig color. The color is picked by the first true flag in the order
 * isMain, isMain1, isMain2, isMain3, isButton, isBrighter, isDarker. Because isMain defaults to
 * true, the other flags only take effect once isMain is cleared in the inspector. The color is
 * read once, so later changes to GameConfig are not reapplied.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorConfig:MonoBehaviour {

	/// <summary>
	/// Checked first and true by default, so it overrides every other flag while it stays set.
	/// </summary>
	public bool isMain = true;
	public bool isMain1;
	public bool isMain2;
	public bool isMain3;
	/// <summary>
	/// Unlike the other branches, this one only sets a SpriteRenderer and does not check for it
	/// first.
	/// </summary>
	public bool isButton;
	public bool isBrighter;
	public bool isDarker;
	private void Start(){
		if (isMain) {
			if(GetComponent<Image>()!=null){
				GetComponent<Image>().color = GameConfig.mainColor;
			}
			if(GetComponent<Text>()!=null){
				GetComponent<Text>().color = GameConfig.mainColor;
			}
			if(GetComponent<SpriteRenderer>()!=null){
				GetComponent<SpriteRenderer>().color = GameConfig.mainColor;
			}
			if(GetComponent<ParticleSystem>()!=null){
				// The main module is a struct wrapper, so assigning startColor through the local
				// copy still changes the live particle system.
				var main = GetComponent<ParticleSystem>().main;
				// The two-color constructor makes each particle start with a random color between
				// the chosen color and white.
				main.startColor = new ParticleSystem.MinMaxGradient(GameConfig.mainColor,Color.white);
			}
		} else if (isMain1) {
			if(GetComponent<Image>()!=null){
				GetComponent<Image>().color = GameConfig.mainColor1;
			}
			if(GetComponent<Text>()!=null){
				GetComponent<Text>().color = GameConfig.mainColor1;
			}
			if(GetComponent<SpriteRenderer>()!=null){
				GetComponent<SpriteRenderer>().color = GameConfig.mainColor1;
			}if(GetComponent<ParticleSystem>()!=null){
				var main = GetComponent<ParticleSystem>().main;
				main.startColor = new ParticleSystem.MinMaxGradient(GameConfig.mainColor1,Color.white);
			}
		} else if (isMain2) {
			if(GetComponent<Image>()!=null){
				GetComponent<Image>().color = GameConfig.mainColor2;
			}
			if(GetComponent<Text>()!=null){
				GetComponent<Text>().color = GameConfig.mainColor2;
			}
			if(GetComponent<SpriteRenderer>()!=null){
				GetComponent<SpriteRenderer>().color = GameConfig.mainColor2;
			}
			if(GetComponent<ParticleSystem>()!=null){
				var main = GetComponent<ParticleSystem>().main;
				main.startColor = new ParticleSystem.MinMaxGradient(GameConfig.mainColor2,Color.white);
			}
		} else if (isMain3) {
			if(GetComponent<Image>()!=null){
				GetComponent<Image>().color = GameConfig.mainColor3;
			}
			if(GetComponent<Text>()!=null){
				GetComponent<Text>().color = GameConfig.mainColor3;
			}
			if(GetComponent<SpriteRenderer>()!=null){
				GetComponent<SpriteRenderer>().color = GameConfig.mainColor3;
			}
			if(GetComponent<ParticleSystem>()!=null){
				var main = GetComponent<ParticleSystem>().main;
				main.startColor = new ParticleSystem.MinMaxGradient(GameConfig.mainColor3,Color.white);
			}
		} else if (isButton) {
			// Only the SpriteRenderer is recolored here; any Image, Text or particles on the
			// object are left unchanged.
			GetComponent<SpriteRenderer>().color = GameConfig.buttonColor;
		} else if (isBrighter) {
			if(GetComponent<Image>()!=null){
				GetComponent<Image>().color = GameConfig.brighterColor;
			}
			if(GetComponent<Text>()!=null){
				GetComponent<Text>().color = GameConfig.brighterColor;
			}
			if(GetComponent<SpriteRenderer>()!=null){
				GetComponent<SpriteRenderer>().color = GameConfig.brighterColor;
			}
			if(GetComponent<ParticleSystem>()!=null){
				var main = GetComponent<ParticleSystem>().main;
				main.startColor = new ParticleSystem.MinMaxGradient(GameConfig.brighterColor,Color.white);
			}
		} else if (isDarker) {
			if(GetComponent<Image>()!=null){
				GetComponent<Image>().color = GameConfig.darkerColor;
			}
			if(GetComponent<Text>()!=null){
				GetComponent<Text>().color = GameConfig.darkerColor;
			}
			if(GetComponent<SpriteRenderer>()!=null){
				GetComponent<SpriteRenderer>().color = GameConfig.darkerColor;
			}
			if(GetComponent<ParticleSystem>()!=null){
				var main = GetComponent<ParticleSystem>().main;
				main.startColor = new ParticleSystem.MinMaxGradient(GameConfig.darkerColor,Color.white);
			}
		}
	}
}
