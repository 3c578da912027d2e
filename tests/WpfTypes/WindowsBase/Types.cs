// Test-only: see tests/WpfTypes/PresentationFramework/Types.cs. Its version is above that of the
// WindowsBase facade of .NET, so that this one is loaded.
namespace System.Windows { public struct Rect { } }
