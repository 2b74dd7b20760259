/*
 * Highlights the selected level among a list of level tiles and re-applies this when the selected
 * level or the scene changes. The chosen tile is scaled to 0.95 with white sprites and labels, and
 * every other tile is 0.8 and gray. Each tile's lock and score label are refreshed as well.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelSelectDisplay : MonoBehaviour {
	[SerializeField]
	List<GameObject> levelObjects = new List<GameObject>();

	void OnEnable() {
		Game.SelectedLevelChanged += SelectedLevelChanged;
		SceneController.SceneChanged += SceneChanged;
	}
	void OnDisable() {
		Game.SelectedLevelChanged -= SelectedLevelChanged;
		SceneController.SceneChanged -= SceneChanged;
	}

	/// <summary>
	/// The scene event carries no index, so the current Game.SelectedLevel is used.
	/// </summary>
	void SceneChanged() {
		SelectedLevelChanged( Game.SelectedLevel );
	}

	void SelectedLevelChanged( int index ) {
		for( int i = 0; i < levelObjects.Count; i++ ) {
			if( index == i ) {
				levelObjects[i].transform.localScale = new Vector3( 0.95f, 0.95f, 1.0f );
				foreach( Transform child in levelObjects[i].transform ) {
					// Only tiles from index 2 up have their Lock child driven, and it is shown
					// unless Game.HasExpansionPack1 is set.
					if (i > 1 && child.gameObject.name == "Lock")
					{
						if (Game.HasExpansionPack1)
						{
							child.gameObject.SetActive (false);
						}
						else
						{
							child.gameObject.SetActive (true);
						}
					}
					UISprite sprite = child.GetComponent<UISlicedSprite>();
					if( sprite != null ) {
						sprite.color = Color.white;
					}
					UILabel label = child.GetComponent<UILabel>();
					if( label != null ) {
						label.color = Color.white;
						if( label.gameObject.name == "Score" ) {
							// The first two levels show their score over 155 and the rest over
							// 173, so a score of 42 on level 0 becomes 42/155.
							label.text = i < 2 ? Game.Score( i ) + "/155" : Game.Score( i ) + "/173";
						}
					}
				}
			} else {
				levelObjects[i].transform.localScale = new Vector3( 0.8f, 0.8f, 1.0f );
				foreach( Transform child in levelObjects[i].transform ) {
					if (i > 1 && child.gameObject.name == "Lock")
					{
						if (Game.HasExpansionPack1)
						{
							child.gameObject.SetActive (false);
						}
						else
						{
							child.gameObject.SetActive (true);
						}
					}
					UISprite sprite = child.GetComponent<UISlicedSprite>();
					if( sprite != null ) {
						sprite.color = Color.gray;
					}
					UILabel label = child.GetComponent<UILabel>();
					if( label != null ) {
						label.color = Color.gray;
						if( label.gameObject.name == "Score" ) {
							label.text = i < 2 ? Game.Score( i ) + "/155" : Game.Score( i ) + "/173";
						}
					}
				}
			}
		}
	}
}
