/*
 * Each GUI pass sets the sliced sprite's Y scale to the label's rendered height plus yOffset,
 * keeping X and Z. For example, label scale 20 × relative height 3 + offset 10 gives 70.
 */
using UnityEngine;

public class SRC_SpriteMatchTextLenght : MonoBehaviour {

    public UILabel textToMatch;
    public UISprite slicedTexture;
    public float yOffset;

	void OnGUI(){
        Vector3 scale = slicedTexture.transform.localScale;
        scale.y = textToMatch.transform.localScale.y * textToMatch.relativeSize.y
            + yOffset;
        slicedTexture.transform.localScale = scale;
    }
}
