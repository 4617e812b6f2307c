/*
 * Shows progress toward a reward as a count label and an animated radial fill, using the
 * cleared-stage count in endless mode and the star count otherwise. A bonus box bobs once the
 * count reaches ClearPopupHandler.REWARD_PRICE, and UseCollections spends from the same counter.
 */
using UnityEngine;
using UnityEngine.UI;

using Holoville.HOTween;

public class StarBonus : MonoBehaviour {

	[SerializeField] tk2dTextMesh progressLabel;
	[SerializeField] tk2dSprite rewardImage;
	[SerializeField] Image progressRadial;
	[SerializeField] Transform bonusBox;
	[SerializeField] Transform bonusBubble;

	void OnEnable() {
		// The box starts hidden on each enable; UpdateProgress shows it again if earned.
		bonusBox.gameObject.SetActive(false);
	}

	public void UpdateProgress(int isEndless) {
		rewardImage.spriteName = isEndless==1 ?  "endless" : "clear_star";

		int current = isEndless==1 ? DataContainer<Data.Root>.Data.userData.record.gainedClearStageCount
									: DataContainer<Data.Root>.Data.userData.record.gainedStarCount;
		int prev = 0;

		progressLabel.text = string.Format("{0}/{1}", current, ClearPopupHandler.REWARD_PRICE);
		progressLabel.Commit();

		progressRadial.fillAmount = prev/ClearPopupHandler.REWARD_PRICE;
		// With a price of 10 and 6 collected, the fill tweens from 0 to 0.6 over two seconds.
		float amount = (float)current/ClearPopupHandler.REWARD_PRICE;
		TweenParms parms = new TweenParms().Prop("fillAmount", amount).Ease(EaseType.EaseOutQuad);
		HOTween.To(progressRadial, 2f,  parms);

		bool checkBonus = current>= ClearPopupHandler.REWARD_PRICE;
		if(checkBonus) ShowBonusBox();
	}

	public void UseCollections(int isEndless, int amount) {
		if(isEndless==1){
			// Spending more than is held floors the counter at 0.
			DataContainer<Data.Root>.Data.userData.record.gainedClearStageCount = 
			Mathf.Max(0, DataContainer<Data.Root>.Data.userData.record.gainedClearStageCount-amount);
		}else{
			DataContainer<Data.Root>.Data.userData.record.gainedStarCount = 
			Mathf.Max(0, DataContainer<Data.Root>.Data.userData.record.gainedStarCount-amount);
		}
		DataContainer<Data.Root>.Data.userData.SaveContext();
	}

	void ShowBonusBox() {
		int id = bonusBubble.GetInstanceID ();
		HOTween.Kill(id);
		
		bonusBox.gameObject.SetActive(true);

		bonusBubble.localPosition = new Vector3(3.2f, 1.5f, -1f);

		TweenParms parms = new TweenParms().Prop("localPosition", new Vector3(3.2f, 2f, -1f))
		.IntId(id).Loops(-1, LoopType.Yoyo).Ease(EaseType.EaseOutQuad);
		HOTween.To(bonusBubble, .75f, parms);
	}

	public void HideBonusBox() {
		int id = bonusBubble.GetInstanceID ();
		HOTween.Kill(id);
		bonusBox.gameObject.SetActive(false);
	}
}
