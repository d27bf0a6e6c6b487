// Stand-in for DOTween's DG.Tweening.Core getter/setter delegates (not the real package).
namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);
}
