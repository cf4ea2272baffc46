/*
 * Slides the lobby's main panel sideways between two sub-panels, "Gamelobby" and "online", placed
 * 1280 units apart. The left and right buttons and showOnlinePlayer request a target index through
 * scrollMainPanel. Update eases the panel toward that index each frame until it is within one
 * unit, then sets which button can be used. Through the static instance, AdvertisingUI can disable
 * this component, which pauses Update.
 */
using UnityEngine;
using UnityEngine.UI;

public class BgScrollController : MonoBehaviour 
{
	public static BgScrollController instance;

	public RectTransform MainPanel;

	private GameObject[] SubPanels;
	private RectTransform Center;
	private ToggleGroup TogG;
	private Toggle[] Togs;

	private int MovePanelType = 0; //1.換下一個子場景 0.動作結束 
	private int minPanelNum;

	private int PanelDistance = 1280;
	private float[] distance;

    private Button LeftBtn;
    private Button RightBtn;

    private GameObject contestTipObj;

    private float touchStartX;
    private float touchDragX;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		MainPanel.anchoredPosition = new Vector2 (0, 0);

		SubPanels = new GameObject[]{
			MainPanel.transform.Find ("Gamelobby").gameObject,
			MainPanel.transform.Find ("online").gameObject,
		};
		Center = transform.Find ("Center").GetComponent<RectTransform> ();
		LeftBtn = transform.Find ("LeftBtn").GetComponent<Button> ();
		RightBtn = transform.Find ("RightBtn").GetComponent<Button> ();
        contestTipObj = MainPanel.transform.Find("ContestTip").gameObject;

        LeftBtn.onClick.AddListener (()=>{
			scrollMainPanel(0);
		});

		RightBtn.onClick.AddListener (()=>{
			scrollMainPanel(1);
		});

		int childCount = SubPanels.Length;

		distance = new float[childCount];

		
	}	

	void Update()
	{
      
		switch(MovePanelType)
		{
		case 0:
			break;
		
		case 1:
			// Clamps the target to a valid index, so index 1 with two panels aims at x = -1280.
			minPanelNum = (minPanelNum < 0) ? 0 :((minPanelNum > (SubPanels.Length-1))? (SubPanels.Length-1) : minPanelNum);
			
			// Within one unit the move ends. Index 0 disables Left, and any other index disables
			// Right.
			if( Mathf.Abs( ( minPanelNum ) * -PanelDistance - MainPanel.anchoredPosition.x ) < 1 )
			{

				MovePanelType = 0;
				if (minPanelNum == 0) {
					LeftBtn.interactable = false;
					RightBtn.interactable = true;
				} else {
					LeftBtn.interactable = true;
					RightBtn.interactable = false;
				}
			}
            
			// Lerp with factor deltaTime*15 covers a fixed share of the remaining distance each
			// frame, so the motion slows as it nears the target.
			LerpToPanel( minPanelNum * -PanelDistance , 15.0f );
			break;
		}
	}
    /// <summary>
    /// Looks the tip up again if it is missing, so this can run before Start has found it.
    /// </summary>
    public void setContestTip(bool isOpen) {
        if(!contestTipObj){
            contestTipObj = MainPanel.transform.Find("ContestTip").gameObject;
        }
        contestTipObj.SetActive(isOpen);
    }
	private void LerpToPanel(int position , float speed)
	{
		
		float newX = Mathf.Lerp (MainPanel.anchoredPosition.x, position, Time.deltaTime * speed);

		MainPanel.anchoredPosition = new Vector2 (newX, 0);

	}

	/// <summary>
	/// Ignored while a move is running, so a second press cannot change the target mid-slide.
	/// </summary>
	private void scrollMainPanel(int panelNumber)
	{
		if (MovePanelType==0){
			MovePanelType = 1;
			minPanelNum = panelNumber;
		}
	}

	public void showOnlinePlayer()
	{
		scrollMainPanel(1);
	}
}
