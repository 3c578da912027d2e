// Test-only. WPF does not exist on Linux, yet loading the tile's Flickr class resolves the WPF
// types in its IPluggableTile signatures. These empty types of the same names let the tests load
// the model layer; nothing here draws, and no test reaches a view or view model.
namespace System.Windows.Controls { public class Control { } }
