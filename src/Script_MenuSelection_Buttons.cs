/*
 * Drives the menu selection screen. Start caches components and wires every button. After that,
 * two public transitions switch between the selectable list and the opened menu: each plays an
 * animation, swaps which buttons accept clicks and rotates the settings button. _isPause records
 * which state is showing, so Escape can flip between them, and the sound toggle redraws its icon
 * from the shared audio flag.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class Script_MenuSelection_Buttons : MonoBehaviour
{
    
	/// <summary>
	/// These must match clip names on ScreensAnimation, because Play looks clips up by name.
	/// </summary>
	private const string _animationMenuSelectionTransitionEnter = "anim_menu_selection_transition_enter";
	private const string _animationMenuSelectionTransitionExit = "anim_menu_selection_transition_exit";
	
	public GameObject Button_SoundToggleObject;
	public GameObject ScrollViewPanelObject;
	public Sprite Button_SoundSpriteDisable;
	public Sprite Button_SoundSpriteEnable;
	
	public Button Button_SettingsButton;
	public Button Button_ScrollViewButton;
	public Button Button_FeedbackButton;
	public Button Button_Quit;
	
	public Animation ScreensAnimation;

	private RectTransform _Button_SettingsRectTransform;
	private Image _Button_SoundToggleImage;
	
	//Поскольку далее для обработки логики присутствуют методы, одинаково проходящиеся по всем кнопкам в этом массиве,
	//я решил создать массив сразу кнопок для дальнейшей работы с ним, а не с изображениями.
	
	private Button[] _Button_SelectionButtons;
	private Button _Button_SoundToggleButton;
	
	//Переменная для дополнительного контроля Back-кнопки на телефоне (чтобы бывали случаи, когда ей также можно закрывать меню)
	private bool _isPause;

	
	private void Start()
	{
		_Button_SettingsRectTransform = Button_SettingsButton.GetComponent<RectTransform>();
		_Button_SoundToggleImage = Button_SoundToggleObject.GetComponent<Image>();
		// This is collected once and includes only active children, so buttons added or enabled
		// under the panel later are not locked during transitions.
		_Button_SelectionButtons = ScrollViewPanelObject.GetComponentsInChildren<Button>();
		_Button_SoundToggleButton = Button_SoundToggleObject.GetComponent<Button>();
		
		
		_Button_SoundToggleButton.onClick.AddListener(AudioToggle);
		Button_ScrollViewButton.onClick.AddListener(MenuSelectionTransitionExit);
		Button_SettingsButton.onClick.AddListener(MenuSelectionTransitionEnter);
		Button_FeedbackButton.onClick.AddListener(delegate { Application.OpenURL("https://play.google.com/store/apps/details?id=com.selsania.solve"); });
		Button_Quit.onClick.AddListener(Application.Quit);
		
		DrawSoundToggleImage();
	}

	private void AudioToggle()
	{
		
		// This simply inverts the flag. The icon is redrawn afterwards so it shows the new state,
		// then the click sound plays.
		if (AudioManager.IS_SOUND_ON) {
			AudioManager.IS_SOUND_ON = false;
		}
		else if (!AudioManager.IS_SOUND_ON)
		{
			AudioManager.IS_SOUND_ON = true;
		}
		
		DrawSoundToggleImage();
		AudioManager.Main.PlayNewSound(AudioManager.SoundType.Click);
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// Escape is the phone's Back key. It opens the menu when closed and closes it when
			// open.
			if (_isPause)
			{
				MenuSelectionTransitionExit();
			}
			else
			{
			
				MenuSelectionTransitionEnter();
				
			}
		}
		
	}

	
	
	
	
	private void DrawSoundToggleImage()
	{

		
		if (AudioManager.IS_SOUND_ON)
		{
			_Button_SoundToggleImage.sprite = Button_SoundSpriteEnable;
		}

		else
		{
			_Button_SoundToggleImage.sprite = Button_SoundSpriteDisable;
		}
		
	}

	/// <summary>
	/// This relies on fields cached in Start, so it must not run before Start. Turning off both
	/// raycastTarget and interactable stops list buttons from catching clicks while the menu is up.
	/// </summary>
	public void MenuSelectionTransitionEnter()
	{
		
		_isPause = true;
		ScreensAnimation.Play(_animationMenuSelectionTransitionEnter);

		foreach (Button Button in _Button_SelectionButtons)
		{
			Button.image.raycastTarget = false;
			Button.interactable = false;
		}

		Button_SettingsButton.image.raycastTarget = false;
		Button_SettingsButton.interactable = false;
		// The target angle is absolute, so pressing again within the 0.2 second tween still ends
		// at 90 degrees rather than adding to it.
		_Button_SettingsRectTransform.DOLocalRotate(new Vector3(0, 0, 90), 0.2f);
		

		// The scroll view button becomes the only way back, calling the exit transition.
		Button_ScrollViewButton.image.raycastTarget = true;
		Button_ScrollViewButton.interactable = true;
		
		AudioManager.Main.PlayNewSound(AudioManager.SoundType.Click);
		
	}

	public void MenuSelectionTransitionExit()
	{
		
		_isPause = false;
		ScreensAnimation.Play(_animationMenuSelectionTransitionExit);
		foreach (Button Button in _Button_SelectionButtons)
		{
			Button.image.raycastTarget = true;
			Button.interactable = true;
		}

		Button_SettingsButton.image.raycastTarget = true;
		Button_SettingsButton.interactable = true;
		// This returns to the absolute 0 angle, undoing the enter rotation.
		_Button_SettingsRectTransform.DOLocalRotate(new Vector3(0, 0, 0), 0.2f);

		Button_ScrollViewButton.image.raycastTarget = false;
		Button_ScrollViewButton.interactable = false;
		
		AudioManager.Main.PlayNewSound(AudioManager.SoundType.Click);
		
	}
	
}
