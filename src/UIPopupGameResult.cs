/*
 * Shows the end-of-match result popup and then plays out the reward sequence. InitList builds ten
 * reusable gem-ranking rows once. Open fills those rows, the player's kill stats, gold, exp and
 * ranking change from a GameResultInfo, spawns the player's character model, and starts
 * AccuireItem one second later. AccuireItem flies icon copies to the top bar through StartAttach,
 * chains the level-up and new-character popups, and ends in ShowRewardBox, which may count up the
 * chest gem gauge with Attach before revealing the exit button. OnSkipAds leads to ExitPlay, which
 * returns pooled objects and leaves play.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine.UI;

public class UIPopupGameResult : UIPopup
{
	[SerializeField]
	private GameObject contentsParentGem;
	[SerializeField]
	private GameObject scrollRectGem;

	[SerializeField]
	private GameObject item;
	[SerializeField]
	private Text getGold;
	[SerializeField]
	private Text getExp;
	[SerializeField]
	private Text mykillRank;
	[SerializeField]
	private Text mykillRankPostFix;
	[SerializeField]
	private Text mykillCount;
	[SerializeField]
	private Text mykillRankPoint;
	[SerializeField]
	private Text mykillGold;
	[SerializeField]
	private GameObject characterPos;

	[SerializeField]
	private GameObject ShareUI;

	[SerializeField]
	private GameObject iconGold;
	[SerializeField]
	private GameObject iconExp;

	[SerializeField]
	private GameObject buttonGetDouble;
	[SerializeField]
	private GameObject buttonExit;
	[SerializeField]
	private GameObject Ranking;
	[SerializeField]
	private Text RankPrev;
	[SerializeField]
	private Text RankNew;

	[SerializeField]
	private GameObject ChestBox;
	[SerializeField]
	private Slider gemFill;
	[SerializeField]
	private GameObject gemIcon;
	[SerializeField]
	private Text gemAmount;
	[SerializeField]
	private GameObject full;
	[SerializeField]
	private GameObject goods;

	[SerializeField]
	private AudioClip addGemClip;

	/// <summary>
	/// Kept from Open so the delayed reward callbacks (AccuireItem, ShowRewardBox, Attach) all read
	/// the same result.
	/// </summary>
	GameResultInfo resultInfo = null;
	bool recordingFlag = false;
	bool showAdsFlag = false;
	/// <summary>
	/// Character model taken from GameObjectPool in SetCharacter; ExitPlay hands it back and clears
	/// the field.
	/// </summary>
	GameObject createCharacter = null;
	/// <summary>
	/// Chest reward display obtained from UIGoodsList; a previous one is returned before a new one
	/// is made, and ExitPlay returns it too.
	/// </summary>
	GameObject createGoods = null;
	/// <summary>
	/// Row components created by InitList; Open reuses them by index instead of instantiating rows
	/// for each result.
	/// </summary>
	List<UIScrollItem_ResultCharacter> itemListGem = new List<UIScrollItem_ResultCharacter>();

	void Start()
	{
	}

	/// <summary>
	/// Guards InitList so the rows are built only once, even if Init runs again.
	/// </summary>
	bool init = false;

	void Update()
	{
	}

	void OnEnable()
	{
	}

	public void InitList()
	{
		if (init == false)
		{
			init = true;

			// Creates exactly ten rows from the template in the field item; Open activates only as
			// many as it has entries for.
			for (int i = 0; i < 10; i++)
			{
				var item = GameObject.Instantiate(this.item);
				item.transform.SetParent(contentsParentGem.transform);
				// Position and scale are reset after reparenting so each row sits at the content
				// origin at unit scale.
				item.transform.localPosition = Vector3.zero;
				item.transform.localScale = Vector3.one;
				item.SetActive(true);
				itemListGem.Add(item.GetComponent<UIScrollItem_ResultCharacter>());
			}
		}
	}

	public void Open(GameResultInfo info)
	{
		resultInfo = info;

		// Hides every row first so rows from an earlier result do not stay visible.
		for (int i = 0; i < itemListGem.Count; i++)
		{
			itemListGem[i].gameObject.SetActive(false);
		}

		// Each gem-ranking entry takes the row at the same index, so this relies on InitList
		// having run; the first argument passed to SetInfo is always 0 here.
		for (int i = 0; i < info.characterRankGem.Length; i++)
		{
			itemListGem[i].gameObject.SetActive(true);
			itemListGem[i].SetInfo(0, info.characterRankGem[i]);
		}
		// Scrolls the list back to the top, since 1 is the top for a vertical normalized position.
		scrollRectGem.GetComponent<ScrollRect>().verticalNormalizedPosition = 1.0f;


		getGold.text = "+" + info.gold.ToString();
		getExp.text = "+" + info.addExp.ToString();

		// Searches the kill ranking for the entry flagged isMe and stops at the first match; if
		// none is flagged, the kill texts keep their previous values.
		for (int i = 0; i < info.characterRankKill.Length; i++)
		{
			if (info.characterRankKill[i].isMe)
			{
				mykillRank.text = info.characterRankKill[i].rank.ToString();
				// Ordinal suffix: ranks 1, 2 and 3 get st, nd and rd; every other rank gets th.
				if (info.characterRankKill[i].rank == 1)
				{
					mykillRankPostFix.text = "st";
				}
				else if (info.characterRankKill[i].rank == 2)
				{
					mykillRankPostFix.text = "nd";
				}
				else if (info.characterRankKill[i].rank == 3)
				{
					mykillRankPostFix.text = "rd";
				}
				else
				{
					mykillRankPostFix.text = "th";
				}
				mykillCount.text = info.characterRankKill[i].killCount.ToString();
				mykillRankPoint.text = info.characterRankKill[i].rankPoint.ToString();
				mykillGold.text = info.characterRankKill[i].gold.ToString();
				break;
			}
		}

		MonoBehaviourSingleton<UIManager>.instance.ShowGoldGem(true);
		MonoBehaviourSingleton<UIManager>.instance.ShowLvExp(true);

		SetCharacter(info.myCharacterNo);

		// The share panel appears only when the sharing singleton is ready and this match was
		// recorded.
		if (MonoBehaviourSingleton<MegacoolHighscore>.instance.IsReady() == true && info.recording == true)
		{
			recordingFlag = true;
			ShareUI.SetActive(true);
		}
		else
		{
			ShareUI.SetActive(false);
		}

		// AccuireItem runs one second later, after the hides below have already run, so the exit
		// button and chest stay hidden until the reward chain reveals them.
		StartCoroutine(ShowWait(1.0f, () =>
		{
			AccuireItem();
		}));
		showAdsFlag = false;
		buttonGetDouble.SetActive(false);
		buttonExit.SetActive(false);
		ChestBox.SetActive(false);
		Ranking.SetActive(false);

		// Rank numbers fall as they improve, so a lower new rank is a climb. A previous rank of 0
		// means none: it shows as #- and counts as Up. Example: previous 12 and new 5 plays Up; 5
		// then 12 plays Down; equal ranks play Stay and blank the previous label.
		if (resultInfo.rankData == true)
		{
			Ranking.SetActive(true);

			if (MonoBehaviourSingleton<RankDataManager>.instance.GetMyRankPrev > 0)
			{
				RankPrev.text = "#" + MonoBehaviourSingleton<RankDataManager>.instance.GetMyRankPrev.ToString();
			}
			else
			{
				RankPrev.text = "#-";
			}

			if (MonoBehaviourSingleton<RankDataManager>.instance.GetMyRank > 0)
			{
				RankNew.text = "#" + MonoBehaviourSingleton<RankDataManager>.instance.GetMyRank.ToString();
			}
			else
			{
				RankNew.text = "#-";
			}

			if (MonoBehaviourSingleton<RankDataManager>.instance.GetMyRankPrev == 0 || MonoBehaviourSingleton<RankDataManager>.instance.GetMyRankPrev > MonoBehaviourSingleton<RankDataManager>.instance.GetMyRank)
			{
				Ranking.GetComponent<Animation>().Play("UI_Result_Ranking_UP_01");
			}
			else if (MonoBehaviourSingleton<RankDataManager>.instance.GetMyRankPrev < MonoBehaviourSingleton<RankDataManager>.instance.GetMyRank)
			{
				Ranking.GetComponent<Animation>().Play("UI_Result_Ranking_Down_01");
			}
			else if (MonoBehaviourSingleton<RankDataManager>.instance.GetMyRankPrev == MonoBehaviourSingleton<RankDataManager>.instance.GetMyRank)
			{
				Ranking.GetComponent<Animation>().Play("UI_Result_Ranking_Stay_02");
				RankPrev.text = "";
			}
		}
	}

	/// <summary>
	/// Spawns the player's character model from the pool under characterPos; character numbers
	/// start at 1, so number 1 maps to index 0 of the character list.
	/// </summary>
	void SetCharacter(int characterNo)
	{
		createCharacter = MonoBehaviourSingleton<GameObjectPool>.instance.GetItem(MonoBehaviourSingleton<CharacterList>.instance.GetList[characterNo - 1]);
		createCharacter.transform.parent = characterPos.transform;
		createCharacter.transform.localPosition = Vector3.zero;
		createCharacter.transform.localRotation = Quaternion.Euler(new Vector3(0f, -180.0f, 0f));
		createCharacter.transform.localScale = new Vector3(200.0f, 200.0f, 200.0f);
		createCharacter.SetActive(true);

		createCharacter.GetComponent<CharacterAnimation>().Play(0, 1.0f);
		// Moves every child renderer's object onto the layer named UI so the model is drawn along
		// with that layer.
		var objectsInChildren = createCharacter.GetComponentsInChildren<Renderer>();
		foreach (var objectInChildren in objectsInChildren)
		{
			objectInChildren.gameObject.layer = LayerMask.NameToLayer("UI");
		}
	}

	/// <summary>
	/// Plays the click sound and leaves the result screen through ExitPlay.
	/// </summary>
	public void OnSkipAds()
	{
		MonoBehaviourSingleton<SoundManager>.instance.PlayButtonClick();
		ExitPlay();
	}

	/// <summary>
	/// Pooled objects go back before the popup closes so later results can reuse them;
	/// GamePlayManager is then told to leave play.
	/// </summary>
	void ExitPlay()
	{
		if (createCharacter)
		{
			MonoBehaviourSingleton<GameObjectPool>.instance.ReturnItem(createCharacter);
			createCharacter = null;
		}
		if (createGoods != null)
		{
			MonoBehaviourSingleton<UIGoodsList>.instance.ReturnGoodsItem(createGoods);
			createGoods = null;
		}
		OnClosePopup();
		MonoBehaviourSingleton<GamePlayManager>.instance.ExitPlay();
	}

	public void OnGetDouble()
	{
	}

	public void OnShare()
	{
		MonoBehaviourSingleton<MegacoolHighscore>.instance.Share();
	}

	/// <summary>
	/// Waits the given seconds of scaled time, then runs the callback; used to sequence the reward
	/// steps.
	/// </summary>
	IEnumerator ShowWait(float time, Action callback)
	{
		yield return new WaitForSeconds(time);
		callback();
	}

	/// <summary>
	/// Gold and exp run side by side: each clones an icon that flies to the top bar, and the shown
	/// total changes only on arrival. The exp branch carries the rest of the chain, and with no exp
	/// ShowRewardBox runs at once. The rank score display is updated immediately, without waiting
	/// for either flight.
	/// </summary>
	public void AccuireItem()
	{
		if (resultInfo.gold > 0)
		{
			StartAttach(MonoBehaviourSingleton<UIManager>.instance.GetGoldGem.GetIconGold(), iconGold, () =>
			{
				MonoBehaviourSingleton<UIManager>.instance.GetGoldGem.RefreshGold(resultInfo.gold);
			});
		}

		if (resultInfo.addExp > 0)
		{
			StartAttach(MonoBehaviourSingleton<UIManager>.instance.GetLvExp.GetGradeIcon(), iconExp, () =>
				{
					MonoBehaviourSingleton<UIManager>.instance.GetLvExp.ShowGetExp(resultInfo.prevGrade, resultInfo.prevExp, resultInfo.addExp, () =>
					{
						// A grade change since the match started means a level-up: every character
						// it unlocks is added to the user data and logged as an analytics event
						// before the level-up popup opens.
						if (resultInfo.prevGrade != Immortal<UserDataManager>.instance.GetGrade())
						{
							List<int> unlockCharacterList = Immortal<UserDataManager>.instance.GetLvUpUnlockCharacter();
							for (int i = 0; i < unlockCharacterList.Count; i++)
							{
								Immortal<UserDataManager>.instance.AddNewCharacter(unlockCharacterList[i]);
								MonoBehaviourSingleton<FireBaseHighscore>.instance.LogEvent("GetCharacter_" + unlockCharacterList[i].ToString());
							}
							MonoBehaviourSingleton<UIManager>.instance.GetPopup.OpenPopup_LevelUp(Immortal<UserDataManager>.instance.GetGrade(), unlockCharacterList.Count > 0, () =>
							{
								// Only the first unlocked character gets a GetCharacter popup; the
								// model in characterPos is hidden while that popup is shown and
								// restored before the reward box.
								if (unlockCharacterList.Count > 0)
								{
									int characterNo = unlockCharacterList[0];
									unlockCharacterList.RemoveAt(0);
									characterPos.SetActive(false);
									MonoBehaviourSingleton<UIManager>.instance.GetPopup.OpenPopup_GetCharacter(characterNo, (int result) =>
										{
											characterPos.SetActive(true);
											ShowRewardBox();
										});
								}
								else
								{
									ShowRewardBox();
								}
							});
						}
						else
						{
							ShowRewardBox();
						}
					});
				});
		}
		else
		{
			ShowRewardBox();
		}

		if (resultInfo.rankScore > 0)
		{
			MonoBehaviourSingleton<UIManager>.instance.GetGoldGem.RefreshRankPoint(resultInfo.rankScore);
		}
	}

	/// <summary>
	/// Clones item under this popup's parent at the same world position and scale, and tweens the
	/// clone to target's world position. When the tween stops, the clone is destroyed and finish
	/// runs. item must carry a TweenCurvePosition component.
	/// </summary>
	public void StartAttach(GameObject target, GameObject item, Action finish)
	{
		GameObject Copy = GameObject.Instantiate(item);
		Copy.transform.SetParent(this.gameObject.transform.parent);
		Copy.transform.position = item.transform.position;
		Copy.transform.localScale = item.transform.localScale;
		TweenCurvePosition tweenCurvePosition = Copy.GetComponent<TweenCurvePosition>();
		tweenCurvePosition.SetTarget(Copy.transform);
		tweenCurvePosition.From = Copy.transform.position;
		tweenCurvePosition.To = target.transform.position;
		tweenCurvePosition.Play(true);
		tweenCurvePosition.SetStopCallback(() =>
		{
			GameObject.Destroy(Copy);
			finish();
		});
	}

	/// <summary>
	/// Last step of the reward chain, and every path through it ends with the exit button shown.
	/// The chest gauge plays only when gems were earned, a chest entry exists for the user's chest
	/// step, and that chest's wait time has passed since its last opening; otherwise the exit
	/// button shows at once.
	/// </summary>
	public void ShowRewardBox()
	{
		if (resultInfo.gem == 0)
		{
			buttonExit.SetActive(true);
			return;
		}

		TableChestInfo chestTableInfo = Singleton<TableManager>.instance.GetChestInfo(Immortal<UserDataManager>.instance.GetChestStep());
		if (chestTableInfo != null)
		{
			// Seconds left on the chest timer: last open time plus the table's wait time minus
			// now; zero or less means the chest is available.
			float remainTime = (Immortal<UserDataManager>.instance.GetChestOpenTime() + chestTableInfo.waitTime) - MonoBehaviourSingleton<TimeManager>.instance.GetCurrentTime();
			if (remainTime <= 0)
			{
				if (createGoods != null)
				{
					MonoBehaviourSingleton<UIGoodsList>.instance.ReturnGoodsItem(createGoods);
					createGoods = null;
				}
				createGoods = MonoBehaviourSingleton<UIGoodsList>.instance.SetGoodsItem(goods, chestTableInfo.goods);
				createGoods.SetActive(true);

				ChestBox.SetActive(true);
				ChestBox.GetComponent<Animation>().Play("UI_Chest_Result_Appear_01");
				// The slider is driven as a percentage capped at 100. Example: prevGem 30 of
				// needGem 50 gives 60; 70 of 50 would give 140 and is capped at 100.
				float fill = ((float)resultInfo.prevGem / chestTableInfo.needGem) * 100.0f;
				if (fill > 100.0f)
				{
					fill = 100.0f;
				}
				gemFill.value = fill;
				gemAmount.text = resultInfo.prevGem.ToString() + "/" + chestTableInfo.needGem;

				// Sequence: wait for the appear animation's length, count the gems up with Attach,
				// hold two seconds, then play the disappear animation and show the exit button.
				StartCoroutine(ShowWait(ChestBox.GetComponent<Animation>()["UI_Chest_Result_Appear_01"].length, () =>
				{
					StartCoroutine(Attach(chestTableInfo.needGem, (int finish) =>
					{
						StartCoroutine(ShowWait(2.0f, () =>
						{
							ChestBox.GetComponent<Animation>().Play("UI_Chest_Result_DisAppear_01");
							buttonExit.SetActive(true);
						}));
					}));
				}));
			}
			else
			{
				buttonExit.SetActive(true);
			}
		}
		else
		{
			buttonExit.SetActive(true);
		}
	}

	/// <summary>
	/// Counts the earned gems up in steps of stepAmount, each step taking at least `term` seconds
	/// of game time, then calls finish with 0.
	/// </summary>
	IEnumerator Attach(int needGem, System.Action<int> finish)
	{
		int addAmount = 0;
		// Step size grows with the earned gems: over 100 gives 10, over 50 gives 5, over 10 gives
		// 2, otherwise 1.
		int stepAmount = 1;
		if (resultInfo.gem > 100)
		{
			stepAmount = 10;
		}
		else if (resultInfo.gem > 50)
		{
			stepAmount = 5;
		}
		else if (resultInfo.gem > 10)
		{
			stepAmount = 2;
		}
		// term is seconds per step: three seconds spread over the steps, capped at 0.1, so the
		// count takes about the smaller of 3 s and steps x 0.1 s. Example: 30 gems gives step 2,
		// 15 steps, 3/15 = 0.2 capped to 0.1, about 1.5 s; 1000 gems gives step 10, 100 steps,
		// 0.03 each, about 3 s. The step count uses integer division.
		float term = 3.0f / (resultInfo.gem / stepAmount);
		if (term > 0.1f)
		{
			term = 0.1f;
		}

		float checkTime = MonoBehaviourSingleton<TimeManager>.instance.GetGameTime();
		float waitTime = 0.0f;
		while (addAmount < resultInfo.gem)
		{
			// Elapsed time is measured through TimeManager's game time rather than taken from the
			// requested wait.
			yield return new WaitForSeconds(0.016666f);
			float time = MonoBehaviourSingleton<TimeManager>.instance.GetGameTime() - checkTime;
			checkTime = MonoBehaviourSingleton<TimeManager>.instance.GetGameTime();

			waitTime += time;
			// At most one step is applied per pass; leftover time stays in waitTime for the next
			// pass.
			if (waitTime > term)
			{
				waitTime -= term;
				addAmount += stepAmount;
				// The last step is clamped so the counter lands exactly on the earned gems, e.g.
				// 25 gems in steps of 2 end at 25, not 26.
				if (addAmount > resultInfo.gem)
				{
					addAmount = resultInfo.gem;
				}

				float fill = ((float)(resultInfo.prevGem + addAmount) / needGem) * 100.0f;

				if (fill > 100.0f)
				{
					fill = 100.0f;
				}
				gemFill.value = fill;
				gemAmount.text = (resultInfo.prevGem + addAmount) + "/" + needGem.ToString();

				// Stopping before playing restarts the gem icon pulse on every step.
				gemIcon.GetComponent<TweenCurveScale>().Stop(false);
				gemIcon.GetComponent<TweenCurveScale>().Play(true);

				MonoBehaviourSingleton<SoundManager>.instance.PlayEffectSound(addGemClip, 0);
			}
		}

		if (finish != null)
		{
			finish(0);
		}
	}
}
