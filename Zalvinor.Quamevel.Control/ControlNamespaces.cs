// Form_PreDataMSTSC imports Zalvinor.Quamevel.Control.Windows.Forms, which holds nothing it uses;
// the namespace only has to exist.
namespace Zalvinor.Quamevel.Control.Windows.Forms
{
    internal static class NamespaceAnchor
    {
    }
}
