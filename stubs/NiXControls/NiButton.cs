// Stand-in for the NiXControls control library, which no package registry serves. NiButton is
// the one control the client uses; here it is a plain WPF Button.
using System.Windows.Controls;

namespace NiXControls
{
    public class NiButton : Button
    {
    }
}
