/*
 * Runs the store panel and decides how to enter and leave it. ShowStore records the scene it was
 * called from and either shows a single store instance in place or loads the Store scene,
 * depending on whether a GameRunCtrl exists and on the two stay-in-current flags; Hide reverses
 * this by hiding the panel, calling Loading.LoadLevel, or loading the recorded scene. FillItemInfo
 * and GetItems are editor helpers that set up the item entries.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class StoreControl : MonoBehaviour
{
	public List<Sprite> itemsBgs=new List<Sprite>();

	public List<StoreItem> items=new List<StoreItem>();
	
	public List<StoreItemType> itemTypes=new List<StoreItemType>();
	
	public bool enableGameCoinButtonFlag=false;
	public Button gameCoinButton;
	public GameObject itemsParent;
	public string priceStrHead="$ ";
	public string priceStrFormat="f2";
	public string preGameScene=string.Empty;
	
	public int hotCount=3;
	public string[] itemsIds;
	
	public int[] coinCounts;
	public float[] prices;
	public bool stateInCurrentWhenComeFromUIMenu=false;
	public bool stateInCurrentWhenComeFromUILevel=false;
	
	public static string preStaticGameScene;
	

	
	private static StoreControl _instance;
	/// <summary>
	/// Returns the last StoreControl to run Awake, or else loads the prefab from
	/// Resources/Prefab/StoreControl and keeps it inactive until Show.
	/// </summary>
	private static StoreControl GetInstance ()
	{
		if (_instance == null) {
			_instance = (Instantiate (Resources.Load ("Prefab/" + typeof(StoreControl).ToString ()))as GameObject).GetComponent<StoreControl> ();
			_instance.gameObject.SetActive(false);
		}
		return _instance;
	}
	 
	/// <summary>
	/// Unity calls Reset in the editor when the component is added or reset, naming the object
	/// after the class.
	/// </summary>
	private void Reset ()
	{
		gameObject.name = typeof(StoreControl).ToString ();
	}
	
	void Awake ()
	{
		_instance = this;
	}
	
	void Start ()
	{

		if (gameCoinButton != null) {
			gameCoinButton.enabled = enableGameCoinButtonFlag;
		}
		
		preGameScene=preStaticGameScene;
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	[ContextMenu("FillItemInfo")]
	public void FillItemInfo()
	{
		// The sprite, type, count, id and price lists are read by the same index as items, so each
		// must have at least as many entries as items.
		for(int i=0;i<items.Count;i++)
		{
			items[i].item.sprite=itemsBgs[i];
			items[i].item.SetNativeSize();
			items[i].itemType=itemTypes[i];
			items[i].targetNumber=coinCounts[i];
			items[i].goodId=itemsIds[i];
			items[i].coinCountText.text=coinCounts[i].ToString();
			
			if(items[i].priceText!=null)
				items[i].priceText.text=priceStrHead+prices[i].ToString(priceStrFormat);
			
			if(items[i].priceImageNumberText!=null)
				items[i].priceImageNumberText.SetText(priceStrHead+prices[i].ToString(priceStrFormat));
			
			// The last hotCount items get the badge: with 6 items and hotCount 3, indices 3 to 5.
			if(i<items.Count-hotCount)
			{
				items[i].hot.gameObject.SetActive(false);
			}else
			{
				items[i].hot.gameObject.SetActive(true);
			}
				
		}
	}
	
	[ContextMenu("GetItems")]
	public void GetItems()
	{
		itemsBgs.Sort((Sprite a, Sprite b)=>{
		
			return string.Compare(a.name,b.name);
		
		});
		items.Clear();
		items.AddRange(itemsParent.GetComponentsInChildren<StoreItem>());
		
		for(int i=0;i<items.Count;i++)
		{
			items[i].name=typeof(StoreItem).ToString()+(i+1).ToString();
		}
	}
	
	public void Show ()
	{
		gameObject.SetActive (true);
		UITween.HideTween ("AddCoin");
		GetInstance ().preGameScene=preStaticGameScene;
	}
	
	public void Hide ()
	{
		// Came from a scene whose name contains Level, other than levelselect.
		if (!string.IsNullOrEmpty (preGameScene) && preGameScene.Contains ("Level")&&preGameScene!="levelselect") {
			if (stateInCurrentWhenComeFromUILevel) {
				SetHideStore();
			}else
				Loading.LoadLevel ();
		}
		else if(stateInCurrentWhenComeFromUIMenu){
			SetHideStore();
		}
		else{
			// An empty recorded scene falls back to gamecover.
			if (string.IsNullOrEmpty (preGameScene))
				preGameScene = "gamecover";
			Loading.LoadScene (preGameScene, LoadingType.Normal, null, 0f, false);
		}
	}
	
	private void SetHideStore(){
		gameObject.SetActive (false);
		UITween.ShowTween ("AddCoin");
		GameCoins.ShowAllAddCoinButton ();
	}
	
	public static void ShowStore (Button evt = null)
	{
		preStaticGameScene=Application.loadedLevelName;
		if (GameRunCtrl.GetSingle () != null) {
			if (GetInstance ().stateInCurrentWhenComeFromUILevel) {
				GetInstance ().Show ();
			}else{
				Loading.LoadScene ("Store", LoadingType.Normal, null, 0f, false);
			}
		} else if (GetInstance ().stateInCurrentWhenComeFromUIMenu) {
			GetInstance ().Show ();
		} else {
			Loading.LoadScene ("Store", LoadingType.Normal, null, 0f, false);
		}
		
	}
}
