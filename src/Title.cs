/*
 * Title screen. On start it creates the "GraphicLevel", "Money" and "ThiefLevel" keys with 0, 100
 * and 0 if they are missing, restores the saved quality level and shows the money. Button methods
 * play panel animations, load scene 1, or set the quality level. Each graphics method saves its
 * level and disables only its own button, so the current choice appears selected.
 */
using UnityEngine;
using UnityEngine.UI;

public class Title : MonoBehaviour {
	
	public Animator graphicsPanelAnim;
	public Animator missionsPanelAnim;
	public Button graphicLow;
	public Button graphicMed;
	public Button graphicHigh;
	public Text moneyText;
	public Text thiefLevelText;
	
	
	// Use this for initialization
	void Start () {
		if(!PlayerPrefs.HasKey("GraphicLevel"))
		{
			PlayerPrefs.SetInt("GraphicLevel",0);
		}
		
		// Stored levels are 0, 1 and 3, matching the quality indices the three graphics methods
		// set. Any other stored value leaves both the quality and the buttons unchanged.
		if(PlayerPrefs.GetInt("GraphicLevel") == 0)
		{
			graphicLow.interactable = false;
			QualitySettings.SetQualityLevel(0);
		}
		else if(PlayerPrefs.GetInt("GraphicLevel") == 1)
		{
			graphicMed.interactable = false;
			QualitySettings.SetQualityLevel(1);
		}
		else if(PlayerPrefs.GetInt("GraphicLevel") == 3)
		{
			graphicHigh.interactable = false;
			QualitySettings.SetQualityLevel(3);
		}
		
		if(!PlayerPrefs.HasKey("Money"))
		{
			PlayerPrefs.SetInt("Money",100);
		}
		
		moneyText.text = string.Empty + PlayerPrefs.GetInt("Money");
		
		if(!PlayerPrefs.HasKey("ThiefLevel"))
		{
			PlayerPrefs.SetInt("ThiefLevel",0);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void Play()
	{
		// Loads the scene at build index 1.
		Application.LoadLevel(1);
	}
	
	public void GraphicsIn()
	{
		graphicsPanelAnim.Play("GraphicsIn");
	}
	public void GraphicsOut()
	{
		graphicsPanelAnim.Play("GraphicsOut");
	}
	public void MissionsIn()
	{
		missionsPanelAnim.Play("MissionsIn");
	}
	public void MissionsOut()
	{
		missionsPanelAnim.Play("MissionsOut");
	}
	public void GraphicsLow()
	{
		QualitySettings.SetQualityLevel(0);
		PlayerPrefs.SetInt("GraphicLevel",0);
		graphicLow.interactable = false;
		graphicMed.interactable = true;
		graphicHigh.interactable = true;
	}
	public void GraphicsMed()
	{
		QualitySettings.SetQualityLevel(1);
		PlayerPrefs.SetInt("GraphicLevel",1);
		graphicLow.interactable = true;
		graphicMed.interactable = false;
		graphicHigh.interactable = true;
	}
	public void GraphicsHigh()
	{
		QualitySettings.SetQualityLevel(3);
		PlayerPrefs.SetInt("GraphicLevel",3);
		graphicLow.interactable = true;
		graphicMed.interactable = true;
		graphicHigh.interactable = false;
	}
	private void Advert()
	{
		AdmobAd.Instance().LoadInterstitialAd();
		Debug.Log("Advert");
	}
}
