// Test-only: see tests/WpfTypes/PresentationFramework/Types.cs.
namespace System.Windows.Media { public class Brush { } }
