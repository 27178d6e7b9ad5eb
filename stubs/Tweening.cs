// Stand-in for the DG.Tweening asset: src/ only names the namespace, so it holds no member.
namespace DG.Tweening {
    internal static class DOTween { }
}
