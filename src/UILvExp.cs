using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The top bar's grade and experience bar.
/// </summary>
public class UILvExp : MonoBehaviour
{
	[SerializeField] GameObject gradeIcon = null;
	[SerializeField] Text grade = null;
	[SerializeField] Slider expFill = null;
	[SerializeField] Text exp = null;

	public GameObject GetGradeIcon()
	{
		return gradeIcon;
	}

	public void Show()
	{
		SetExp(Immortal<UserDataManager>.instance.GetGrade(), Immortal<UserDataManager>.instance.GetExp());
	}

	/// <summary>
	/// Runs the bar from prevExp by addExp over about half a second, moving to the next grade each
	/// time the grade's exp is reached, then calls finish.
	/// </summary>
	public void ShowGetExp(int prevGrade, int prevExp, int addExp, Action finish)
	{
		StartCoroutine(GetExp(prevGrade, prevExp, addExp, finish));
	}

	IEnumerator GetExp(int currentGrade, int currentExp, int addExp, Action finish)
	{
		int step = addExp / 30 + 1;
		SetExp(currentGrade, currentExp);
		while (addExp > 0)
		{
			yield return null;
			int add = addExp < step ? addExp : step;
			addExp -= add;
			currentExp += add;
			int needExp = Singleton<TableManager>.instance.GetGradeExp(currentGrade);
			if (needExp > 0 && currentExp >= needExp)
			{
				currentExp -= needExp;
				currentGrade++;
			}
			SetExp(currentGrade, currentExp);
		}
		finish();
	}

	void SetExp(int currentGrade, int currentExp)
	{
		int needExp = Singleton<TableManager>.instance.GetGradeExp(currentGrade);
		grade.text = currentGrade.ToString();
		exp.text = needExp > 0 ? currentExp + "/" + needExp : "MAX";
		expFill.value = needExp > 0 ? (float)currentExp / needExp : 1.0f;
	}
}
