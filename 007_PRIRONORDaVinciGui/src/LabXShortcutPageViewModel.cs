/*
 * Exposes one page of shortcut button view models to bindings by mapping a single
 * ObservableCollection onto twelve fixed slots, Shortcut0 to Shortcut11. Update has the helper
 * fill the collection using an offset of pageIndex times the request count, then raises change
 * notifications for the three visibility flags. On an XSR terminal, slots 3, 7 and 11 are always
 * null and later slots shift down, so items 3 to 8 appear in slots 4, 5, 6, 8, 9 and 10. Otherwise
 * slot N shows item N. Dispose clears and disposes the collection once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.DaVinci.Base;

namespace PRIRONOR.DaVinci.Gui
{
  public class LabXShortcutPageViewModel : NotifyPropertyChangedBase
  {
    /// <summary>
    /// The base constructor receives this shared descriptor, and the static constructor registers
    /// each bindable property name with its getter on it.
    /// </summary>
    private static readonly ITypeDescriptor<LabXShortcutPageViewModel> TypeDescriptor = GetTypeDescriptor<LabXShortcutPageViewModel>();
    private bool _disposed = false;
    /// <summary>
    /// Read once in the constructor, so a later change to TypeDataSettings does not remap the slots
    /// of an existing instance.
    /// </summary>
    private readonly bool _isXsrTerminal;
    /// <summary>
    /// Owned by this instance: Update fills it through the helper, every slot getter indexes into
    /// it, and Dispose clears and disposes it.
    /// </summary>
    private readonly ObservableCollection<LabXShortcutButtonViewModel> _shortcutButtons;

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
    static LabXShortcutPageViewModel()
    {
      TypeDescriptor.MapProperty<LabXShortcutButtonViewModel>("Shortcut0", model => model.Shortcut0);
      TypeDescriptor.MapProperty<LabXShortcutButtonViewModel>("Shortcut1", model => model.Shortcut1);
      TypeDescriptor.MapProperty<LabXShortcutButtonViewModel>("Shortcut2", model => model.Shortcut2);
      TypeDescriptor.MapProperty<LabXShortcutButtonViewModel>("Shortcut3", model => model.Shortcut3);
      TypeDescriptor.MapProperty<LabXShortcutButtonViewModel>("Shortcut4", model => model.Shortcut4);
      TypeDescriptor.MapProperty<LabXShortcutButtonViewModel>("Shortcut5", model => model.Shortcut5);
      TypeDescriptor.MapProperty<LabXShortcutButtonViewModel>("Shortcut6", model => model.Shortcut6);
      TypeDescriptor.MapProperty<LabXShortcutButtonViewModel>("Shortcut7", model => model.Shortcut7);
      TypeDescriptor.MapProperty<LabXShortcutButtonViewModel>("Shortcut8", model => model.Shortcut8);
      TypeDescriptor.MapProperty<LabXShortcutButtonViewModel>("Shortcut9", model => model.Shortcut9);
      TypeDescriptor.MapProperty<LabXShortcutButtonViewModel>("Shortcut10", model => model.Shortcut10);
      TypeDescriptor.MapProperty<LabXShortcutButtonViewModel>("Shortcut11", model => model.Shortcut11);

      // The visibility flags are registered as well because Update raises their change
      // notifications explicitly.
      TypeDescriptor.MapProperty<Boolean>("IsShortcut3Visible", model => model.IsShortcut3Visible);
      TypeDescriptor.MapProperty<Boolean>("IsShortcut7Visible", model => model.IsShortcut7Visible);
      TypeDescriptor.MapProperty<Boolean>("IsShortcut11Visible", model => model.IsShortcut11Visible);
    }

    public LabXShortcutPageViewModel() : base(TypeDescriptor)
    {
      _shortcutButtons = new ObservableCollection<LabXShortcutButtonViewModel>();
      _isXsrTerminal = TypeDataSettings.IsXsrTerminal;
    }

    public ObservableCollection<LabXShortcutButtonViewModel> ShortcutButtons
    {
      get { return _shortcutButtons; }
    }

    public void Update(LabXElementInputHandler inputHandler, IList<LabXShortcutButton> requests, int pageIndex)
    {
      // For example, page 2 with 12 requests gives offset 24; checked makes an oversized product
      // throw OverflowException instead of wrapping to a wrong offset.
      int offset = checked(pageIndex * requests.Count);
      // The helper gets a new array built from the requests rather than the caller's list.
      LabXButtonViewModelUpdateHelper.UpdateShortcutButtonViewModels(offset, _shortcutButtons, requests.ToArray(), inputHandler);
      // These must be triggered here as the bound properties do not know the points in time when
      // the underlying buttons change their respective states.
      OnPropertyChanged("IsShortcut3Visible");
      OnPropertyChanged("IsShortcut7Visible");
      OnPropertyChanged("IsShortcut11Visible");
    }

    public LabXShortcutButtonViewModel Shortcut0
    {
      // Any() is true for one or more items, the same bound the other slots express with Count.
      get { return _shortcutButtons.Any() ? _shortcutButtons[0] : null; }
    }

    public LabXShortcutButtonViewModel Shortcut1
    {
      get { return (_shortcutButtons.Count >= 2) ? _shortcutButtons[1] : null; }
    }

    public LabXShortcutButtonViewModel Shortcut2
    {
      get { return (_shortcutButtons.Count >= 3) ? _shortcutButtons[2] : null; }
    }

    public LabXShortcutButtonViewModel Shortcut3
    {
      // On an XSR terminal this slot is always null, which keeps IsShortcut3Visible false;
      // otherwise it needs at least four items.
      get { return _isXsrTerminal || (_shortcutButtons.Count < 4) ? null : _shortcutButtons[3]; }
    }

    public Boolean IsShortcut3Visible
    {
      // A button that exists but is blank also hides the slot.
      get { return null != Shortcut3 && !Shortcut3.IsBlank; }
    }

    public LabXShortcutButtonViewModel Shortcut4
    {
      get
      {
        // Slot 3 is skipped on XSR, so this slot shows item 3 instead of item 4.
        if (_isXsrTerminal)
        {
          return (_shortcutButtons.Count >= 4) ? _shortcutButtons[3] : null;
        }
        else
        {
          return (_shortcutButtons.Count >= 5) ? _shortcutButtons[4] : null;
        }
      }
    }

    public LabXShortcutButtonViewModel Shortcut5
    {
      get
      {
        if (_isXsrTerminal)
        {
          return (_shortcutButtons.Count >= 5) ? _shortcutButtons[4] : null;
        }
        else
        {
          return (_shortcutButtons.Count >= 6) ? _shortcutButtons[5] : null;
        }
      }
    }

    public LabXShortcutButtonViewModel Shortcut6
    {
      get
      {
        if (_isXsrTerminal)
        {
          return (_shortcutButtons.Count >= 6) ? _shortcutButtons[5] : null;
        }
        else
        {
          return (_shortcutButtons.Count >= 7) ? _shortcutButtons[6] : null;
        }
      }
    }

    public LabXShortcutButtonViewModel Shortcut7
    {
      // Like slot 3, this slot is always null on XSR and otherwise needs eight items.
      get { return _isXsrTerminal || (_shortcutButtons.Count < 8) ? null : _shortcutButtons[7]; }
    }

    public Boolean IsShortcut7Visible
    {
      get { return null != Shortcut7 && !Shortcut7.IsBlank; }
    }

    public LabXShortcutButtonViewModel Shortcut8
    {
      get
      {
        if (_isXsrTerminal)
        {
          // Slots 3 and 7 are both skipped on XSR, so the shift grows to two: slot 8 shows item 6
          // and needs seven items.
          return (_shortcutButtons.Count >= 7) ? _shortcutButtons[6] : null;
        }
        else
        {
          return (_shortcutButtons.Count >= 9) ? _shortcutButtons[8] : null;
        }
      }
    }

    public LabXShortcutButtonViewModel Shortcut9
    {
      get
      {
        if (_isXsrTerminal)
        {
          return (_shortcutButtons.Count >= 8) ? _shortcutButtons[7] : null;
        }
        else
        {
          return (_shortcutButtons.Count >= 10) ? _shortcutButtons[9] : null;
        }
      }
    }

    public LabXShortcutButtonViewModel Shortcut10
    {
      get
      {
        if (_isXsrTerminal)
        {
          return (_shortcutButtons.Count >= 9) ? _shortcutButtons[8] : null;
        }
        else
        {
          return (_shortcutButtons.Count >= 11) ? _shortcutButtons[10] : null;
        }
      }
    }

    public LabXShortcutButtonViewModel Shortcut11
    {
      // Always null on XSR; otherwise needs all twelve items, so a shorter page hides this slot.
      get { return _isXsrTerminal || (_shortcutButtons.Count < 12) ? null : _shortcutButtons[11]; }
    }

    public Boolean IsShortcut11Visible
    {
      get { return null != Shortcut11 && !Shortcut11.IsBlank; }
    }

    protected override void Dispose(bool disposing)
    {
      // _disposed stops a second Dispose from touching the already disposed collection.
      if (disposing && !_disposed)
      {
        // Items are cleared before the collection itself is disposed.
        _shortcutButtons.Clear(true);
        _shortcutButtons.Dispose();
        _disposed = true;
      }
      base.Dispose(disposing);
    }
  }
}
