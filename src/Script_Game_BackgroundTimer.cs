/*
 * Drives a background countdown visual whose length matches the game's remaining time, in one of
 * three styles. Start prepares the start state once: a Clock uses the Image fill, a Horizontal
 * panel is sized to the canvas and raised by its own height, and a Vertical panel gets the canvas
 * width. Play kills any running tween, restores that start state and animates it linearly to empty
 * over the logic's current gameTimer. Pause freezes the tween, and a later Play restarts it from
 * full rather than resuming.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Script_Game_BackgroundTimer : MonoBehaviour
{
  public enum TimerType
  {
    Clock = 0,
    Horizontal = 1,
    Vertical = 2,
  }

  public TimerType timerType;

  private Image _image;
  private RectTransform _rect;
  private RectTransform _canvasRect;

  private Vector3 _startVector;

  private Script_Game_BaseLogic _logic;

	// Use this for initialization
	void Start ()
	{
    _logic = FindObjectOfType<Script_Game_BaseLogic>();
    _canvasRect = FindObjectOfType<Canvas>().GetComponent<RectTransform>();

    _image = GetComponent<Image>();

    _rect = GetComponent<RectTransform>();

    switch (timerType)
    {
      case TimerType.Clock:
        break;

      case TimerType.Horizontal:
        {
          // set width to cover whole screen
          _rect.sizeDelta = _canvasRect.sizeDelta;

          // y = 1920
          _startVector = _rect.localPosition;
          // Lifting the panel by its own height starts it one full height above the anchor; Play
          // then slides it down to y = 0.
          _startVector.y = _rect.sizeDelta.y;
          _rect.localPosition = _startVector;
        }
        break;

      case TimerType.Vertical:
        {
          // x 1080
          // Copy rect.sizeDelta to _startVector while keeping track of x
          _startVector = _rect.sizeDelta;
          // Only the width changes; Play shrinks this width to zero and leaves the height as it
          // is.
          _startVector.x = _canvasRect.sizeDelta.x;
          _rect.sizeDelta = _startVector;
        }
        break;

      default:
        break;
    }
	}

  #region
  public void Play()
  {
    switch (timerType)
    {
      case TimerType.Clock:
        {
          // Killing without completing stops a running drain where it is, so the fill can be reset
          // to full before the new tween starts.
          _image.DOKill(false);
          _image.fillAmount = 1;


          // The duration is read at call time. After an answer the base logic resets gameTimer
          // before calling Play, so the drain lasts the full level timer.
          _image.DOFillAmount(0, _logic.gameTimer).SetEase(Ease.Linear);
        }
        break;

      case TimerType.Horizontal:
        {
          _rect.DOKill(false);
          _rect.localPosition = _startVector;

          // y = 1920
          _rect.DOLocalMoveY(0, _logic.gameTimer, true).SetEase(Ease.Linear);
        }
        break;

      case TimerType.Vertical:
        {
          _rect.DOKill(false);
          _rect.sizeDelta = _startVector;

          // x 1080
          Vector2 tempVectorZero = _startVector;
          tempVectorZero.x = 0;
          // Snapping is on, so the width moves in whole units.
          _rect.DOSizeDelta(tempVectorZero, _logic.gameTimer, true).SetEase(Ease.Linear);
        }
        break;

      default:
        break;
    }
  }

  public void Pause()
  {
    switch (timerType)
    {
      case TimerType.Clock:
        _image.DOPause();
        break;

      case TimerType.Horizontal:
        _rect.DOPause();
        break;

      case TimerType.Vertical:
        _rect.DOPause();
        break;

      default:
        break;
    }
  }
#endregion
}
