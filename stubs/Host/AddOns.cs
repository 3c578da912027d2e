// Stand-in for the host shell's add-on contract (Evritra.SimpleTap.AddOns): the interfaces and
// types that the tile implements and calls, written from its callers. The real host loads the
// tile and hands it an IAddOnHost; here example/ does that part.
namespace Evritra.SimpleTap.AddOns
{
    using System;
    using System.Collections.Specialized;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    /// <summary>Where the host shows a tile's UI.</summary>
    public enum Container { DialogUI }

    /// <summary>Where the host places a tile's UI.</summary>
    public enum Position { CenterMiddle }

    /// <summary>Arguments of a tile's request to close its UI.</summary>
    public class ClosingUIEventArgs : EventArgs
    {
        /// <summary>Whether the host's main window closes too.</summary>
        public bool CloseMainWindow { get; set; }
    }

    /// <summary>Raised by a tile that asks the host to close its UI.</summary>
    public delegate void ClosingUIEventHandler(object sender, ClosingUIEventArgs args);

    /// <summary>What the host offers an add-on.</summary>
    public interface IAddOnHost
    {
        event EventHandler MainWindowShown;
        event EventHandler MainWindowHidden;
    }

    /// <summary>An add-on that the host initializes with its string table.</summary>
    public interface IAddOnInit
    {
        bool Initialize(IAddOnHost host, StringDictionary stringTable);
        void Uninitialize();
    }

    /// <summary>A tile whose UI the host shows and hides.</summary>
    public interface IPluggableTile
    {
        event ClosingUIEventHandler ClosingUI;
        bool IsApplicable { get; }
        object TileContent { get; }
        Control ShowUI(Rect containerRect, Rect tileRect);
        Container UIContainer { get; }
        Position UIPosition { get; }
        Brush UIFill { get; }
        Brush UIStroke { get; }
        double UIStrokeThickness { get; }
        void AdjustUI(Rect tileRect, Rect tileUIRect);
        void HideUI();
    }
}
