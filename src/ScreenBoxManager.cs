/*
 * ScreenBoxManager lazily creates a "~DynamicDebug" GameObject holding a ScreenBox and a
 * half-transparent black Image the size of the screen. Its static ShowInterest and ShowVideo
 * switch the box into a mode and set its Click to clear the singleton. ScreenBox draws a
 * full-screen IMGUI box with a centred Close button. Closing destroys the object and calls Click,
 * so the next show builds a fresh one. A video closed within 7 seconds of enabling reports false,
 * and later reports true. In auto-test mode either box closes itself through a 1-unit
 * CallBackManager callback.
 */
using UnityEngine;
using System;
using Assets.External_Assets.Utils.time;
using Assets.Main.src.game.components.simulator;
public class ScreenBoxManager
{
	
	private static ScreenBoxManager m_Instance;
	private ScreenBox m_GuiLayerView;
	
	public ScreenBoxManager ()
	{
		GameObject o=new GameObject("~DynamicDebug");
		m_GuiLayerView=o.AddComponent<ScreenBox>();
		var i=o.AddComponent<UnityEngine.UI.Image>();
		
		i.rectTransform.sizeDelta=new Vector2(Screen.width,Screen.height);
		i.color=new Color(0,0,0,0.5f);
		
		
	}
	public static ScreenBoxManager Init()
	{
		if(m_Instance==null)
		{
			m_Instance=new ScreenBoxManager();
			return m_Instance;
		}
		
		return m_Instance;
	}
	
	public static void ShowInterest()
	{
		Init().m_GuiLayerView.ShowInterest();
		Init().m_GuiLayerView.Click=DestoryInterest;
	}
	
	
	public static void ShowVideo(Action<bool> signal)
	{
		Init().m_GuiLayerView.ShowVideo(signal);
		Init().m_GuiLayerView.Click=DestoryInterest;
	}
	
	
	/// <summary>
	/// Clears the singleton because ScreenBox destroys its GameObject on close; the next Init then
	/// creates a new one.
	/// </summary>
	private static void DestoryInterest()
	{
		m_Instance=null;
	}
	
}
 
public class ScreenBox : MonoBehaviour
{
	public  Action Click;
	
	/// <summary>
	/// Set in OnEnable to Time.time + 7, which runs when AddComponent attaches the enabled
	/// component; this is the video countdown deadline.
	/// </summary>
	private float m_StartTime=0;
	private bool m_ShowingInterest;
	private bool m_ShowingVideo;
	private Action<bool> SIGNAL;
	private void OnEnable()
	{
		m_StartTime=Time.time+7;
	}
	
	
	void OnGUI(){
		
		
		if(m_ShowingInterest)
		{
			
			GUI.skin.button.fontSize=(int)(0.05F * Screen.width);
			GUI.skin.button.fontSize =Screen.width/20;
			GUI.skin.box.fontSize =Screen.width/20;
			
			GUI.Box(new Rect(0,0,Screen.width,Screen.height), "Interest");
			
			
			var b=AddButton("Close");
			
			if (GUI.Button(b.rec, b.context)) {
				
				CloseClick();
				
				
				
			}
		}
		
		if(m_ShowingVideo)
		{
			
			
			GUI.skin.button.fontSize=(int)(0.05F * Screen.width);
			GUI.skin.button.fontSize =Screen.width/20;
			GUI.skin.box.fontSize =Screen.width/20;
			
			// Shows the seconds remaining until the deadline, then "DONE".
			if(m_StartTime>Time.time)
				GUI.Box(new Rect(0,0,Screen.width,Screen.height), "Video - "+(m_StartTime-Time.time).ToString());
			else
				GUI.Box(new Rect(0,0,Screen.width,Screen.height), "Video - "+"DONE");
			
			var b=AddButton("Close");
			
			if (GUI.Button(b.rec, b.context)) {
				
				
				CloseVideo();
				
				
				
			}
		}
		
	}
	
	/// <summary>
	/// Reports false if closed before the deadline, otherwise true, then destroys the object and
	/// calls Click, which ScreenBoxManager sets right after ShowVideo.
	/// </summary>
	private void CloseVideo()
	{
		if(m_StartTime>Time.time)
			SIGNAL(false);
		else
			SIGNAL(true);
		
		m_ShowingVideo=false;
		Destroy(this.gameObject);
		Click();
	}
	
	/// <summary>
	/// The 200x200 rect starts 100 left and above the centre, so it is centred; on a 1080x1920
	/// screen it sits at (440, 860).
	/// </summary>
	public ButtonGui AddButton(string text)
	{
		GUIContent cont= new GUIContent();
		cont.text=text;
		return new ButtonGui(new Rect(Screen.width/2-100,Screen.height/2-100,200,200),cont);
		
		
		
	}
	private void CloseClick()
	{
		m_ShowingInterest=false;
		Destroy(this.gameObject);
		Click();
	}
	void Update () {
		
		
		
	}
	public void ShowInterest()
	{
		
		m_ShowingInterest=true;

		// In auto-test mode the box closes itself after a 1-unit callback, so tests are not
		// blocked.
		if(LevelEngineBoss.Instance!=null && LevelEngineBoss.Instance.IS_AUTO_TEST_MODE){

			CallBackManager.Instance.AddCallBack(1,CloseClick);
		}
		
	}
	public void ShowVideo(Action<bool> signal)
	{
		SIGNAL=signal;
		m_ShowingVideo=true;

		if(LevelEngineBoss.Instance!=null && LevelEngineBoss.Instance.IS_AUTO_TEST_MODE){
			
			CallBackManager.Instance.AddCallBack(1,CloseVideo);
		}
	
		
	}
	
	
}

public class ButtonGui
{
	public Rect rec;
	public GUIContent context;
	
	public ButtonGui(Rect rec,GUIContent context)
	{
		this.rec=rec;
		this.context=context;
	}
	
	
}
