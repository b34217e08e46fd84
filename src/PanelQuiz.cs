using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// First-launch screen: the player picks a school, the school's hero appears, and once its clip
/// reports the hero shown the quiz is recorded as done and the menu opens.
/// </summary>
public class PanelQuiz : SceneBase
{
	public Transform TR_Schools;

	public Button prefabSchool;

	public GameObject GO_Char;

	public Image Image_Char;

	public Text Text_CharName;

	void Awake()
	{
		// One button per school of the data, labelled with the school's text.
		foreach (Schools schoolID in Enum.GetValues(typeof(Schools)))
		{
			DataSchool school = ManagerGame.Instance.GetSchoolByID(schoolID);

			if (school == null)
				continue;

			Button item = Instantiate(prefabSchool, TR_Schools);

			item.GetComponentInChildren<Text>().text = school.Text;

			item.onClick.AddListener(() => SelectSchool(school));
		}
	}

	void OnEnable()
	{
		Shop.OnQuizCharAppeared += OnQuizCharAppeared;

		TR_Schools.gameObject.SetActive(true);

		GO_Char.SetActive(false);

		ManagerAnalytics.Analytics_StartQuiz();
	}

	void OnDisable()
	{
		Shop.OnQuizCharAppeared -= OnQuizCharAppeared;
	}

	void SelectSchool(DataSchool school)
	{
		DataChar dataChar = ManagerGame.Instance.CreatePlayer(school.SchoolID);

		TR_Schools.gameObject.SetActive(false);

		Image_Char.sprite = ManagerResources.Instance.GetSprite_Char(dataChar.CharID);

		Text_CharName.text = dataChar.Name;

		// The hero's appear clip calls AnimationEvent_OnQuizCharAppeared, which raises
		// Shop.OnQuizCharAppeared.
		GO_Char.SetActive(true);

		ManagerSounds.PlayEffect("fx_buttonclick");
	}

	void OnQuizCharAppeared()
	{
		PlayerPrefs.SetInt("IsQuizCompleted", 1);

		ManagerAnalytics.Analytics_CompleteQuiz();

		PanelsManager.Instance.OpenMenuPanels();
	}
}
