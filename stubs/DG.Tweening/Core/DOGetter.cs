// Stand-in for DOTween's DG.Tweening.Core delegates (not the real package): the getter and setter a tween reads and writes its value through.
namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);
}
