/*
 * A collection of UI elements that mirrors each change into the owner's content through the view
 * bridge before the stored list changes. If the bridge call throws, the list stays as it was.
 */
using System;
using System.Collections.ObjectModel;

namespace PRIRONOR.Spectra.XamlBridge.Framework.View
{
    using Bridge;

    public class UIElementCollection : Collection<UIElement>
    {
        private readonly FrameworkElement _owner;

        internal UIElementCollection(FrameworkElement owner)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }
            _owner = owner;
        }

        protected override void InsertItem(int index, UIElement item)
        {
            PutItemInternal(index, item);
            base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            PutItemInternal(index, null);
            base.RemoveItem(index);
        }

        protected override void SetItem(int index, UIElement item)
        {
            // Replacing first clears the slot at the index on the bridge, then puts the new item
            // there.
            PutItemInternal(index, null);
            PutItemInternal(index, item);
            base.SetItem(index, item);
        }

        protected override void ClearItems()
        {
            // Clears the slots from the last index down to 0, for example indexes 2, 1 and 0 for
            // three children.
            for (int i = Count - 1; i >= 0; i--)
            {
                PutItemInternal(i, null);
            }
            base.ClearItems();
        }

        private void PutItemInternal(int index, UIElement item)
        {
            BridgeRoot.ViewBridge.SetFrameworkElementContent(_owner, item, index, false);
        }
    }
}
