/*
 * A purchasable booster button whose gem price rises with each purchase in the current game; a new
 * game resets the count, and slicer events flip its toggle visuals.
 */
using System;
using UnityEngine;

using Holoville.HOTween;

public class GameBooster : MonoBehaviour {

	public enum TYPE { SLICER_FAST, SLICER_TRASH }
	public static Action<TYPE> OnDidUse;
	

	public TYPE type;
	public int Count { get; private set; }
	/// <summary>
	/// Base price times Count+1: SLICER_FAST costs 100, then 200, then 300; SLICER_TRASH with Count
	/// 2 costs 150.
	/// </summary>
	public int Price { get { return prices[(int)type] * Mathf.Max(1, Count+1); } }
	int[] prices = new int[]{ 100, 50 };

	[SerializeField] tk2dTextMesh priceLabel;
	[SerializeField] Transform icon;
	[SerializeField] GameObject[] toggles;

	void OnEnable() {
		Dimension.OnDidBeginNewGame += OnDidBeginNewGame;
		Dimension.OnDidBeginSlicerExtend += SetToggleOn;
		Dimension.OnDidSlicerDie += SetToggleOn;
	}
	void OnDisable() {
		Dimension.OnDidBeginNewGame -= OnDidBeginNewGame;
		Dimension.OnDidBeginSlicerExtend -= SetToggleOn;
		Dimension.OnDidSlicerDie -= SetToggleOn;
	}

	void OnDidBeginNewGame() {
		Reset();
	}
	void SetToggleOn() {
		SetToggle(true);
	}

	public void SetToggle(bool active) {
		// Shows toggles[1] when active is true and toggles[0] when false; other entries stay
		// hidden.
		for(int i=0; i<toggles.Length; i++) toggles[i].SetActive(i==Convert.ToInt32(active));
	}

	void Reset() {
		Count = 0;
		UpdatePriceLabel();
	}

	void OnDidClick() {
		if(PriveLio.Wallet.GetItemCount("gem")<Price){
			AnimateWrong();
			return;
		}

		// The price the check compared against is charged; Count then raises the next price.
		PriveLio.Wallet.Use("gem", Price);
		Count++;
		PriveLio.Wallet.Save();
		UpdatePriceLabel();
		BMSoundHelper.Play(type.ToString().ToLower(), loop:false, volume:1f);
		if(OnDidUse!=null) OnDidUse(type);
	}

	void UpdatePriceLabel() {
		priceLabel.text = Price.ToString();
		priceLabel.Commit();
	}

	void AnimateWrong() {
		int id = icon.transform.GetInstanceID();
		// Finishing and killing any earlier shake on this id stops overlapping tweens before the
		// icon is moved.
		HOTween.Complete(id);
		HOTween.Kill(id);

		icon.transform.localPosition = Vector3.left * 0.075f;
		// Swings the icon between -0.075 and 0.075 on x for four yoyo loops, then re-centres it.
		TweenParms parms = new TweenParms().Prop("localPosition", Vector3.right * 0.075f)
		.IntId(id).Ease(EaseType.EaseInOutSine).Loops(4, LoopType.Yoyo).OnComplete(()=>{
			icon.transform.localPosition = Vector3.zero;
		});
		HOTween.To(icon.transform, .05f, parms);
	}
}
