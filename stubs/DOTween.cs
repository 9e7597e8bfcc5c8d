// A small working replacement for DOTween (DG.Tweening), written from the game's calls: tweens that
// advance each frame by Time.deltaTime from a hidden object kept across scenes, sequences, eases,
// loops, relative and snapped values, and the shortcut methods the scripts call.
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening.Core
{
  public delegate T DOGetter<out T>();
  public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
  public enum Ease { OutQuad, Linear, OutSine, OutBack }
  public enum LoopType { Restart, Yoyo }
  public enum LogBehaviour { ErrorsOnly }
  public delegate void TweenCallback();

  public abstract class Tween
  {
    internal Object _target;
    internal float _duration, _elapsed;
    internal int _loops = 1;
    internal LoopType _loopType;
    internal Ease _ease;
    internal bool _started, _complete, _paused, _killed, _relative;

    internal float FullDuration => _loops < 0 ? float.PositiveInfinity : _duration * _loops;
    internal virtual bool TargetGone => (object)_target != null && !_target;

    /// <summary>Takes the start value on the first run.</summary>
    internal abstract void Startup();
    /// <summary>Shows the state at a time within one loop.</summary>
    internal abstract void ApplyAt(float time);

    internal void Goto(float elapsed)
    {
      if (!_started)
      {
        _started = true;
        Startup();
      }
      if (_duration <= 0)
      {
        ApplyAt(0);
        return;
      }
      int loop = (int)(elapsed / _duration);
      float time = elapsed - loop * _duration;
      if (_loops >= 0 && loop >= _loops)
      {
        loop = _loops - 1;
        time = _duration;
      }
      if (_loopType == LoopType.Yoyo && loop % 2 == 1) time = _duration - time;
      ApplyAt(time);
    }

    internal void Advance(float deltaTime)
    {
      _elapsed += deltaTime;
      Goto(Math.Min(_elapsed, FullDuration));
      if (_elapsed >= FullDuration) _complete = true;
    }

    public void Play() => _paused = false;
    public bool IsComplete() => _complete;
    public float Duration() => FullDuration;

    public virtual void Complete()
    {
      if (_loops >= 0) Goto(FullDuration);
      _complete = true;
    }
  }

  public class Tweener : Tween
  {
    readonly Func<Vector4> _get;
    readonly Action<Vector4> _set;
    readonly Vector4 _value;
    Vector4 _start, _end;
    internal Vector4? _from;
    internal bool _snap;
    internal int _vibrato;

    internal Tweener(Object target, Func<Vector4> get, Action<Vector4> set, Vector4 value, float duration)
    {
      _target = target;
      _get = get;
      _set = set;
      _value = value;
      _duration = duration;
    }

    internal override void Startup()
    {
      _start = _from ?? _get();
      _end = _relative ? _start + _value : _value;
    }

    internal override void ApplyAt(float time)
    {
      float p = _duration > 0 ? time / _duration : 1;
      // A punch shakes around the start and ends where it began.
      var v = _vibrato > 0
        ? _start + _value * ((1 - p) * MathF.Sin(p * MathF.PI * 2 * _vibrato))
        : _start + (_end - _start) * Eased(p);
      if (_snap) v = new Vector4(MathF.Round(v.x), MathF.Round(v.y), MathF.Round(v.z), MathF.Round(v.w));
      _set(v);
    }

    float Eased(float p)
    {
      switch (_ease)
      {
        case Ease.Linear: return p;
        case Ease.OutSine: return MathF.Sin(p * MathF.PI / 2);
        case Ease.OutBack: return 1 + 2.70158f * MathF.Pow(p - 1, 3) + 1.70158f * MathF.Pow(p - 1, 2);
        default: return 1 - (1 - p) * (1 - p);
      }
    }
  }

  public class Sequence : Tween
  {
    readonly List<(float at, Tween tween, TweenCallback callback)> _items = new List<(float, Tween, TweenCallback)>();
    readonly HashSet<int> _fired = new HashSet<int>();
    float _lastStart;
    bool _silent;

    internal override bool TargetGone => _items.Any(i => i.tween != null && i.tween.TargetGone);

    public Sequence Append(Tween t)
    {
      _lastStart = _duration;
      return Insert(_duration, t);
    }

    public Sequence Join(Tween t) => Insert(_lastStart, t);

    public Sequence Insert(float atPosition, Tween t)
    {
      DOTween.Nest(t);
      _items.Add((atPosition, t, null));
      _duration = Math.Max(_duration, atPosition + t.FullDuration);
      return this;
    }

    public Sequence AppendCallback(TweenCallback callback)
    {
      _items.Add((_duration, null, callback));
      return this;
    }

    public Sequence AppendInterval(float interval)
    {
      _duration += interval;
      return this;
    }

    internal override void Startup() { }

    internal override void ApplyAt(float time)
    {
      for (int i = 0; i < _items.Count; i++)
      {
        var (at, tween, callback) = _items[i];
        if (tween == null)
        {
          if (time >= at && !_silent && _fired.Add(i)) callback();
        }
        else if (time >= at || tween._started)
        {
          tween.Goto(Math.Clamp(time - at, 0, tween.FullDuration));
        }
      }
    }

    /// <summary>Every tween jumps to its end; the callbacks not yet run are run only with callbacks.</summary>
    public override void Complete() => Complete(false);

    public void Complete(bool withCallbacks)
    {
      _silent = !withCallbacks;
      base.Complete();
      _silent = false;
    }
  }

  public static class DOTween
  {
    static TweenRunner _runner;

    internal static List<Tween> Active => _runner ? _runner._tweens : new List<Tween>();

    /// <summary>
    /// All three arguments are ignored in this stub, and the runner is created with the first
    /// tween. DOTween's Init applies its recycling, safe-mode and logging settings.
    /// </summary>
    public static void Init(bool recycleAllByDefault, bool useSafeMode, LogBehaviour logBehaviour) { }

    public static Sequence Sequence() => Add(new Sequence());

    public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration) =>
      Add(new Tweener(null, () => getter(), v => setter(v), endValue, duration));

    public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration) =>
      Add(new Tweener(null, null, v => setter(v.x), new Vector4(endValue, 0, 0, 0), duration) { _from = new Vector4(startValue, 0, 0, 0) });

    internal static T Add<T>(T tween) where T : Tween
    {
      if (!_runner)
      {
        var go = new GameObject("[DOTween]");
        Object.DontDestroyOnLoad(go);
        _runner = go.AddComponent<TweenRunner>();
      }
      _runner._tweens.Add(tween);
      return tween;
    }

    /// <summary>A tween put in a sequence is run by it, no longer on its own.</summary>
    internal static void Nest(Tween tween) => Active.Remove(tween);
  }

  /// <summary>The hidden object that advances the running tweens every frame.</summary>
  class TweenRunner : MonoBehaviour
  {
    internal readonly List<Tween> _tweens = new List<Tween>();

    void Update()
    {
      foreach (var t in _tweens.ToList())
      {
        if (!t._killed && !t._complete && !t.TargetGone && !t._paused) t.Advance(Time.deltaTime);
        if (t._killed || t._complete || t.TargetGone) _tweens.Remove(t);
      }
    }
  }

  public static class TweenSettingsExtensions
  {
    public static T SetEase<T>(this T t, Ease ease) where T : Tween
    {
      t._ease = ease;
      return t;
    }

    public static T SetRelative<T>(this T t) where T : Tween
    {
      t._relative = true;
      return t;
    }

    public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
    {
      t._loops = loops;
      t._loopType = loopType;
      return t;
    }
  }

  public static class ShortcutExtensions
  {
    static Tweener Make(Object target, Func<Vector4> get, Action<Vector4> set, Vector4 endValue, float duration, bool snapping = false) =>
      DOTween.Add(new Tweener(target, get, set, endValue, duration) { _snap = snapping });

    static Tweener Axis(Transform t, Func<Vector3> get, Action<Vector3> set, int axis, float endValue, float duration, bool snapping = false) =>
      Make(t, () => new Vector4(get()[axis], 0, 0, 0), v => { var p = get(); p[axis] = v.x; set(p); }, new Vector4(endValue, 0, 0, 0), duration, snapping);

    static Tweener Float(Object target, Func<float> get, Action<float> set, float endValue, float duration) =>
      Make(target, () => new Vector4(get(), 0, 0, 0), v => set(v.x), new Vector4(endValue, 0, 0, 0), duration);

    public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) =>
      Make(t, () => t.position, v => t.position = v, endValue, duration, snapping);

    public static Tweener DOMoveX(this Transform t, float endValue, float duration, bool snapping = false) =>
      Axis(t, () => t.position, p => t.position = p, 0, endValue, duration, snapping);

    public static Tweener DOMoveY(this Transform t, float endValue, float duration, bool snapping = false) =>
      Axis(t, () => t.position, p => t.position = p, 1, endValue, duration, snapping);

    public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false) =>
      Axis(t, () => t.localPosition, p => t.localPosition = p, 1, endValue, duration, snapping);

    public static Tweener DORotate(this Transform t, Vector3 endValue, float duration) =>
      Make(t, () => t.rotation.eulerAngles, v => t.rotation = Quaternion.Euler(v), endValue, duration);

    /// <summary>
    /// This turns the world rotation, unlike DOTween's DOLocalRotate, which tweens localRotation.
    /// The two agree only when no parent adds a rotation.
    /// </summary>
    public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration) => t.DORotate(endValue, duration);

    public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) =>
      Make(t, () => t.localScale, v => t.localScale = v, endValue, duration);

    public static Tweener DOScaleY(this Transform t, float endValue, float duration) =>
      Axis(t, () => t.localScale, s => t.localScale = s, 1, endValue, duration);

    /// <summary>
    /// Elasticity is ignored in this stub, unlike DOTween, where it sets how far the punch swings
    /// back past the start. A vibrato below 1 is raised to 1 here.
    /// </summary>
    public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
    {
      var tween = Make(t, () => t.localScale, v => t.localScale = v, punch, duration);
      tween._vibrato = Math.Max(1, vibrato);
      return tween;
    }

    public static Tweener DOSizeDelta(this RectTransform t, Vector2 endValue, float duration, bool snapping = false) =>
      Make(t, () => (Vector3)t.sizeDelta, v => t.sizeDelta = (Vector3)v, (Vector3)endValue, duration, snapping);

    public static Tweener DOFade(this Graphic g, float endValue, float duration) =>
      Float(g, () => g.color.a, a => { var c = g.color; c.a = a; g.color = c; }, endValue, duration);

    public static Tweener DOColor(this Graphic g, Color endValue, float duration) =>
      Make(g, () => g.color, v => g.color = v, endValue, duration);

    public static Tweener DOColor(this Camera camera, Color endValue, float duration) =>
      Make(camera, () => camera.backgroundColor, v => camera.backgroundColor = v, endValue, duration);

    public static Tweener DOFillAmount(this Image image, float endValue, float duration) =>
      Float(image, () => image.fillAmount, f => image.fillAmount = f, endValue, duration);

    /// <summary>
    /// This returns nothing, while DOTween's DOKill returns the number of tweens it killed.
    /// </summary>
    public static void DOKill(this Component target, bool complete = false)
    {
      foreach (var t in DOTween.Active.Where(t => t._target == target).ToList())
      {
        if (complete) t.Complete();
        t._killed = true;
      }
    }

    public static void DOPause(this Component target)
    {
      foreach (var t in DOTween.Active.Where(t => t._target == target)) t._paused = true;
    }
  }
}
