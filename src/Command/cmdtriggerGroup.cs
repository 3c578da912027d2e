/*
 * Groups several command triggers under one attached value, so a single Trigger assignment can
 * initialize all of them against the same element.
 */
namespace Evritra.SimpleTapAddOns.FlickrNS.Command
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;

    /// <summary>Provides a collection of CmdTriggers who event commands are 
    /// treated as a collection</summary>
    public sealed class CmdTriggerGroup : FreezableCollection<CmdTrigger>, ICmdTrigger
    {
        /// <summary>
        /// Holds the children already initialized. A child in this set is skipped on later
        /// Initialize calls, even for another source element, while children added since the last
        /// call are picked up.
        /// </summary>
        private readonly HashSet<ICmdTrigger> _initList = new HashSet<ICmdTrigger>();

        void ICmdTrigger.Initialize(FrameworkElement source)
        {
            foreach (var child in this)
            {
                if (!_initList.Contains(child))
                {
                    this.InitializeCommandSource(source, child);
                }
            }
        }

        private void InitializeCommandSource(FrameworkElement source, ICmdTrigger child)
        {
            child.Initialize(source);
            _initList.Add(child);
        }
    }    
}
