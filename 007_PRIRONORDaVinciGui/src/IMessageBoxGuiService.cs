using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Describes a service that handles the GUI-related tasks of displaying ans hiding message boxes. The
    /// ShowXYZMessageBox methods all open a new message box, with different geometry.
    /// The messages always get a Guid id, which is generated in the service and returned, see return
    /// parameter of the Show methods. The id can be used to hide the message box with the service's HideMessageBox
    /// method. On success we get the 'return' Workaction selection as a Guid via the resultCallback.
    /// </summary>
    public interface IMessageBoxGuiService : INotifyPropertyChanged
    {
        /// <summary>
        /// Opens a message box with a small geometry, with one worksaction button and a callback. 
        /// </summary>
        /// <param name="title">The header text for the box</param>
        /// <param name="icon">The icon, given as graphical asset hash, displayed in the box.</param>
        /// <param name="primaryWorkaction">The primary workaction. When a user has a keyboard attached,
        /// pressing the enter-key selects this action</param>
        /// <param name="workaction">The workaction button. The buttons can have either a position (1,2,3) or
        ///     a cancel or add flag (see workaction).</param>
        /// <param name="content">The content text of the box</param>
        /// <param name="resultCallback">The result callback, called when the return workaction is selected.
        /// By providing this callback, it is requested that someone else hides the box through this
        /// service.</param>
        /// <returns>The message box Guid for later hiding</returns>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        Guid ShowSmallMessageBox(
            string title, 
            string icon, 
            Workaction primaryWorkaction,
            Workaction workaction, 
            IEnumerable<TextArea> content,
            Action<Workaction> resultCallback);

        /// <summary>
        /// Opens a message box with a small geometry, with one worksaction button, a callback and an
        /// explicit flag to hide itself.
        /// </summary>
        /// <remarks>
        /// This is needed since message boxes can either be hidden by the service (no result callback) but also
        /// hidden by the initiator by calling the service methods HideMessageBox or HideAllMessageBoxes. While calling
        /// hidemessagebox the callback is also called. The hide workaction is though not reported.
        /// </remarks>
        /// <param name="title">The header text for the box</param>
        /// <param name="icon">The icon, given as graphical asset hash, displayed in the box.</param>
        /// <param name="hideWorkaction">The workaction the message box service will report to the initaitor
        /// of the message box as having been selected. This is to be able to know that it was this
        /// service that initiated the workaction, as opposed to the user, and therefore deem it
        /// well-behaved.</param>
        /// <param name="primaryWorkaction">The primary workaction. When a user has a keyboard attached,
        /// pressing the enter-key selects this action</param>
        /// <param name="workaction">The workaction button. The buttons can have either a position (1,2,3) or
        ///     a cancel or add flag (see workaction)</param>
        /// <param name="content">The content text of the box</param>
        /// <param name="resultCallback">The result callback, called when the return workaction is selected.
        /// By providing this callback, it is requested that someone else hides the box through this
        /// service.</param>
        /// <returns>The message box Guid for later hiding</returns>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        Guid ShowSmallMessageBox(
            string title,
            string icon,
            Workaction hideWorkaction,
            Workaction primaryWorkaction,
            Workaction workaction,
            IEnumerable<TextArea> content,
            Action<Workaction> resultCallback);

        /// <summary>
        /// Opens a message box with a small geometry a number of worksaction buttons, and a callback.
        /// </summary>
        /// <param name="title">The header text for the box</param>
        /// <param name="icon">The icon, given as MessageBoxIcon enumeration</param>
        /// <param name="primaryWorkaction">The primary workaction. When a user has a keyboard attached,
        /// pressing the enter-key selects this action</param>
        /// <param name="workactions">The workaction buttons. The buttons can have either a position (1,2,3) or
        ///     a cancel or add flag (see workaction)</param>
        /// <param name="content">The content text of the box</param>
        /// <param name="resultCallback">The result callback, called when the return workaction is selected.
        /// By providing this callback, it is requested that someone else hides the box through this
        /// service.</param>
        /// <returns>Returns the message box Guid for later hiding</returns>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        Guid ShowSmallMessageBox(
            string title,
            MessageBoxIcon icon,
            Workaction primaryWorkaction,
            IEnumerable<Workaction> workactions,
            IEnumerable<TextArea> content,
            Action<Workaction> resultCallback);

        /// <summary>
        /// Opens a message box with a small geometry, a number of worksaction buttons, a callback and an
        /// explicit flag to hide itself.
        /// </summary>
        /// <remarks>
        /// This is needed since message boxes can either be hidden by the service (no result callback) but also
        /// hidden by the initiator by calling the service methods HideMessageBox or HideAllMessageBoxes. While calling
        /// hidemessagebox the callback is also called. The hide workaction is though not reported.
        /// </remarks>
        /// <param name="title">The header text for the box</param>
        /// <param name="icon">The icon, given as MessageBoxIcon enumeration</param>
        /// <param name="hideWorkaction">The workaction the message box service will report to the initaitor
        /// of the message box as having been selected. This is to be able to know that it was this
        /// service that initiated the workaction, as opposed to the user, and therefore deem it
        /// well-behaved.</param>
        /// <param name="primaryWorkaction">The primary workaction. When a user has a keyboard attached,
        /// pressing the enter-key selects this action</param>
        /// <param name="workactions">The workaction buttons. The buttons can have either a position (1,2,3) or
        ///     a cancel or add flag (see workaction)</param>
        /// <param name="content">The content text of the box</param>
        /// <param name="resultCallback">The result callback, called when the return workaction is selected.
        /// By providing this callback, it is requested that someone else hides the box through this
        /// service.</param>
        /// <returns>Returns the message box Guid for later hiding</returns>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        Guid ShowSmallMessageBox(
            string title,
            MessageBoxIcon icon,
            Workaction hideWorkaction,
            Workaction primaryWorkaction,
            IEnumerable<Workaction> workactions,
            IEnumerable<TextArea> content,
            Action<Workaction> resultCallback);

        /// <summary>
        /// Opens a message box with a large geometry, with one worksaction button and a callback, together with
        /// a large header icon for the additional information area.
        /// </summary>
        /// <param name="title">The header text for the box</param>
        /// <param name="icon">The icon, given as graphical asset hash, displayed in the box top left corner.</param>
        /// <param name="largeIcon">The large icon, given as graphical asset hash, displayed in the additional
        /// information area</param>
        /// <param name="primaryWorkaction">The primary workaction. When a user has a keyboard attached,
        /// pressing the enter-key selects this action</param>
        /// <param name="workaction">The workaction button. The buttons can have either a position (1,2,3) or
        ///     a cancel or add flag (see workaction)</param>
        /// <param name="content">The content text of the box</param>
        /// <param name="resultCallback">The result callback, called when the return workaction is selected.
        /// By providing this callback, it is requested that someone else hides the box through this
        /// service.</param>
        /// <returns>Returns the message box Guid for later hiding</returns>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        Guid ShowLargeIconMessageBox(
            string title,
            string icon,
            string largeIcon,
            Workaction primaryWorkaction,
            Workaction workaction,
            IEnumerable<TextArea> content,
            Action<Workaction> resultCallback);

        /// <summary>
        /// Opens a message box with a large geometry, with one worksaction button, a callback and an
        /// explicit flag to hide itself, together with
        /// a large header icon for the additional information area.
        /// </summary>
        /// <remarks>
        /// This is needed since message boxes can either be hidden by the service (no result callback) but also
        /// hidden by the initiator by calling the service methods HideMessageBox or HideAllMessageBoxes. While calling
        /// hidemessagebox the callback is also called. The hide workaction is though not reported.
        /// </remarks>
        /// <param name="title">The header text for the box</param>
        /// <param name="icon">The icon, given as graphical asset hash, displayed in the box top left corner</param>
        /// <param name="largeIcon">The large icon, given as graphical asset hash, displayed in the additional
        /// information area</param>
        /// <param name="hideWorkaction">The workaction the message box service will report to the initaitor
        /// of the message box as having been selected. This is to be able to know that it was this
        /// service that initiated the workaction, as opposed to the user, and therefore deem it
        /// well-behaved.</param>
        /// <param name="primaryWorkaction">The primary workaction. When a user has a keyboard attached,
        /// pressing the enter-key selects this action</param>
        /// <param name="workaction">The workaction button. The buttons can have either a position (1,2,3) or
        ///     a cancel or add flag (see workaction)</param>
        /// <param name="content">The content text of the box</param>
        /// <param name="resultCallback">The result callback, called when the return workaction is selected.
        /// By providing this callback, it is requested that someone else hides the box through this
        /// service.</param>
        /// <returns>The message box Guid for later hiding</returns>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        Guid ShowLargeIconMessageBox(
            string title,
            string icon,
            string largeIcon,
            Workaction hideWorkaction,
            Workaction primaryWorkaction,
            Workaction workaction,
            IEnumerable<TextArea> content,
            Action<Workaction> resultCallback);

        /// <summary>
        /// Opens a message box with a large geometry, a number of worksaction buttons and a callback, together
        /// with
        /// a large header icon for the additional information area.
        /// </summary>
        /// <param name="title">The header text for the box</param>
        /// <param name="icon">The icon, given as graphical asset hash, displayed in the box top left corner</param>
        /// <param name="largeIcon">The large icon, given as graphical asset hash, displayed in the additional
        /// information area</param>
        /// <param name="primaryWorkaction">The primary workaction. When a user has a keyboard attached,
        /// pressing the enter-key selects this action</param>
        /// <param name="workactions">The workaction buttons. The buttons can have either a position (1,2,3) or
        ///     a cancel or add flag (see workaction)</param>
        /// <param name="content">The content text of the box</param>
        /// <param name="resultCallback">The result callback, called when the return workaction is selected.
        /// By providing this callback, it is requested that someone else hides the box through this
        /// service.</param>
        /// <returns>The message box Guid for later hiding</returns>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        Guid ShowLargeIconMessageBox(
            string title,
            string icon,
            string largeIcon,
            Workaction primaryWorkaction,
            IEnumerable<Workaction> workactions,
            IEnumerable<TextArea> content,
            Action<Workaction> resultCallback);

        /// <summary>
        /// Opens a message box with a large geometry, a number of worksaction buttons, a callback and an
        /// explicit flag to hide itself, together sith
        /// a large header icon for the additional information area.
        /// </summary>
        /// <remarks>
        /// This is needed since message boxes can either be hidden by the service (no result callback) but also
        /// hidden by the initiator by calling the service methods HideMessageBox or HideAllMessageBoxes. While calling
        /// hidemessagebox the callback is also called. The hide workaction is though not reported.
        /// </remarks>
        /// <param name="title">The header text for the box</param>
        /// <param name="icon">The icon, given as graphical asset hash, displayed in the box top left corner</param>
        /// <param name="largeIcon">The large icon, given as graphical asset hash, displayed in the additional
        /// information area</param>
        /// <param name="hideWorkaction">The workaction the message box service will report to the initaitor
        /// of the message box as having been selected. This is to be able to know that it was this
        /// service that initiated the workaction, as opposed to the user, and therefore deem it
        /// well-behaved.</param>
        /// <param name="primaryWorkaction">The primary workaction. When a user has a keyboard attached,
        /// pressing the enter-key selects this action</param>
        /// <param name="workactions">The workaction buttons. The buttons can have either a position (1,2,3) or
        ///     a cancel or add flag (see workaction)</param>
        /// <param name="content">The content text of the box</param>
        /// <param name="resultCallback">The result callback, called when the return workaction is selected.
        /// By providing this callback, it is requested that someone else hides the box through this
        /// service.</param>
        /// <returns>The message box Guid for later hiding</returns>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        Guid ShowLargeIconMessageBox(
            string title,
            string icon,
            string largeIcon,
            Workaction hideWorkaction,
            Workaction primaryWorkaction,
            IEnumerable<Workaction> workactions,
            IEnumerable<TextArea> content,
            Action<Workaction> resultCallback);

        /// <summary>
        /// Opens a message box with a large geometry, a number of worksaction buttons and a callback, together
        /// with
        /// a large header icon for the additional information area.
        /// </summary>
        /// <param name="title">The header text for the box</param>
        /// <param name="icon">The icon, given as MessageBoxIcon  enumeration, displayed in the box top left corner</param>
        /// <param name="largeIcon">The large icon, given as MessageBoxIcon enumeration, displayed in the additional
        /// information area</param>
        /// <param name="primaryWorkaction">The primary workaction. When a user has a keyboard attached,
        /// pressing the enter-key selects this action</param>
        /// <param name="workactions">The workaction buttons. The buttons can have either a position (1,2,3) or
        ///     a cancel or add flag (see workaction)</param>
        /// <param name="content">The content text of the box</param>
        /// <param name="resultCallback">The result callback, called when the return workaction is selected.
        /// By providing this callback, it is requested that someone else hides the box through this
        /// service.</param>
        /// <returns>The message box Guid for later hiding</returns>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        Guid ShowLargeIconMessageBox(
            string title,
            string icon,
            MessageBoxIcon largeIcon,
            Workaction primaryWorkaction,
            IEnumerable<Workaction> workactions,
            IEnumerable<TextArea> content,
            Action<Workaction> resultCallback);

        /// <summary>
        /// Opens a message box with a large geometry, a number of worksaction buttons, a callback and an
        /// explicit flag to hide itself, together with
        /// a large header icon for the additional information area.
        /// </summary>
        /// <remarks>
        /// This is needed since message boxes can either be hidden by the service (no result callback) but also
        /// hidden by the initiator by calling the service methods HideMessageBox or HideAllMessageBoxes. While calling
        /// hidemessagebox the callback is also called. The hide workaction is though not reported.
        /// </remarks>
        /// <param name="title">The header text for the box</param>
        /// <param name="icon">The icon, given as graphical asset hash, displayed in the box top left corner</param>
        /// <param name="largeIcon">The large icon, given as MessageBoxIcon enumeration, displayed in the additional
        /// information area</param>
        /// <param name="hideWorkaction">The workaction the message box service will report to the initaitor
        /// of the message box as having been selected. This is to be able to know that it was this
        /// service that initiated the workaction, as opposed to the user, and therefore deem it
        /// well-behaved.</param>
        /// <param name="primaryWorkaction">The primary workaction. When a user has a keyboard attached,
        /// pressing the enter-key selects this action</param>
        /// <param name="workactions">The workaction buttons. The buttons can have either a position (1,2,3) or
        ///     a cancel or add flag (see workaction)</param>
        /// <param name="content">The content text of the box</param>
        /// <param name="resultCallback">The result callback, called when the return workaction is selected.
        /// By providing this callback, it is requested that someone else hides the box through this
        /// service.</param>
        /// <returns>The message box Guid for later hiding</returns>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        Guid ShowLargeIconMessageBox(
            string title,
            string icon,
            MessageBoxIcon largeIcon,
            Workaction hideWorkaction,
            Workaction primaryWorkaction,
            IEnumerable<Workaction> workactions,
            IEnumerable<TextArea> content,
            Action<Workaction> resultCallback);

        /// <summary>
        /// Opens a message box with a large geometry, a number of worksaction buttons and a callback, together
        /// with
        /// a large header icon for the additional information area.
        /// </summary>
        /// <param name="title">The header text for the box</param>
        /// <param name="icon">The icon, given as MessageBoxIcon enumeration, displayed in the box top left corner</param>
        /// <param name="largeIcon">The large icon, given as MessageBoxIcon enumeration, displayed in the additional
        /// information area</param>
        /// <param name="primaryWorkaction">The primary workaction. When a user has a keyboard attached,
        /// pressing the enter-key selects this action</param>
        /// <param name="workactions">The workaction buttons. The buttons can have either a position (1,2,3) or
        ///     a cancel or add flag (see workaction)</param>
        /// <param name="content">The content text of the box</param>
        /// <param name="resultCallback">The result callback, called when the return workaction is selected.
        /// By providing this callback, it is requested that someone else hides the box through this
        /// service.</param>
        /// <returns>The message box Guid for later hiding</returns>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        Guid ShowLargeIconMessageBox(
            string title,
            MessageBoxIcon icon,
            MessageBoxIcon largeIcon,
            Workaction primaryWorkaction,
            IEnumerable<Workaction> workactions,
            IEnumerable<TextArea> content,
            Action<Workaction> resultCallback);

        /// <summary>
        /// Opens a message box with a large geometry, a number of worksaction buttons, a callback and an
        /// explicit flag to hide itself, together with
        /// a large header icon for the additional information area.
        /// </summary>
        /// <remarks>
        /// This is needed since message boxes can either be hidden by the service (no result callback) but also
        /// hidden by the initiator by calling the service methods HideMessageBox or HideAllMessageBoxes. While calling
        /// hidemessagebox the callback is also called. The hide workaction is though not reported.
        /// </remarks>
        /// <param name="title">The header text for the box</param>
        /// <param name="icon">The icon, given as MessageBoxIcon enumeration, displayed in the box top left corner</param>
        /// <param name="largeIcon">The large icon, given as MessageBoxIcon enumeration, displayed in the additional
        /// information area</param>
        /// <param name="hideWorkaction">The workaction the message box service will report to the initaitor
        /// of the message box as having been selected. This is to be able to know that it was this
        /// service that initiated the workaction, as opposed to the user, and therefore deem it
        /// well-behaved.</param>
        /// <param name="primaryWorkaction">The primary workaction. When a user has a keyboard attached,
        /// pressing the enter-key selects this action</param>
        /// <param name="workactions">The workaction buttons. The buttons can have either a position (1,2,3) or
        ///     a cancel or add flag (see workaction)</param>
        /// <param name="content">The content text of the box</param>
        /// <param name="resultCallback">The result callback, called when the return workaction is selected.
        /// By providing this callback, it is requested that someone else hides the box through this
        /// service.</param>
        /// <returns>The message box Guid for later hiding</returns>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        Guid ShowLargeIconMessageBox(
            string title,
            MessageBoxIcon icon,
            MessageBoxIcon largeIcon,
            Workaction hideWorkaction,
            Workaction primaryWorkaction,
            IEnumerable<Workaction> workactions,
            IEnumerable<TextArea> content,
            Action<Workaction> resultCallback);

        /// <summary>
        /// Shows a small message box with a busy indicator, a workaction, and a content area
        /// </summary>
        /// <param name="title">The header text for the box</param>
        /// <param name="icon">The graphical asset hash icon, displayed in the box top left corner</param>
        /// <param name="primaryWorkaction">The primary workaction. When a user has a keyboard attached,
        /// pressing the enter-key selects this action</param>
        /// <param name="workaction">The workaction button</param>
        /// <param name="content">The content text of the box</param>
        /// <param name="resultCallback">The result callback, called when the return workaction is selected.
        /// By providing this callback, it is requested that someone else hides the box through this
        /// service.</param>
        /// <returns>The message box Guid for later hiding</returns>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        Guid ShowBusyIndicatorMessageBox(
            string title,
            string icon,
            Workaction primaryWorkaction,
            Workaction workaction,
            IEnumerable<TextArea> content,
            Action<Workaction> resultCallback);

        /// <summary>
        /// Shows a small message box with a busy indicator and a content area. The busy indicator and the content are centered
        /// vertically. The workaction button is placed at the bottom of the message box (like any other message box) and
        /// buttons are equally distributed over the complete message box width for this message box type (like
        /// any other message box).
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        Guid ShowBusyIndicatorMessageBoxWithOneWorkactionCentered(
            string title, 
            string icon, 
            Workaction primaryWorkaction, 
            Workaction workaction, 
            IEnumerable<TextArea> content, 
            Action<Workaction> resultCallback);

        /// <summary>
        /// Shows a small message box with a busy indicator, a workaction, a custom hide workaction and a content area
        /// </summary>
        /// <param name="title">The header text for the box</param>
        /// <param name="icon">The graphical asset hash icon, displayed in the box top left corner</param>
        /// <param name="primaryWorkaction">The primary workaction. When a user has a keyboard attached,
        /// pressing the enter-key selects this action</param>
        /// <param name="hideWorkaction">The hide workaction specifies an explicit workaction to hide itself.</param>
        /// <param name="workaction">The workaction button</param>
        /// <param name="content">The content text of the box</param>
        /// <param name="resultCallback">The result callback, called when the return workaction is selected.
        /// By providing this callback, it is requested that someone else hides the box through this
        /// service.</param>
        /// <returns>The message box Guid for later hiding</returns>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        Guid ShowBusyIndicatorMessageBox(
            string title,
            string icon,
            Workaction hideWorkaction,
            Workaction primaryWorkaction,
            Workaction workaction,
            IEnumerable<TextArea> content,
            Action<Workaction> resultCallback);

        /// <summary>
        /// Opens a message box with a extra small geometry, a number of worksaction buttons and a callback, together
        /// with a content.
        /// </summary>
        /// <param name="title">The header text for the box</param>
        /// <param name="icon">The icon, given as MessageBoxIcon enumeration, displayed in the box top left corner</param>
        /// <param name="primaryWorkaction">The primary workaction. When a user has a keyboard attached,
        /// pressing the enter-key selects this action</param>
        /// <param name="workactions">The workaction buttons. The buttons can have either a position (1,2,3) or
        ///     a cancel or add flag (see workaction)</param>
        /// <param name="content">The content text of the box</param>
        /// <param name="resultCallback">The result callback, called when the return workaction is selected.
        /// By providing this callback, it is requested that someone else hides the box through this
        /// service.</param>
        /// <returns>The message box Guid for later hiding</returns>
        Guid ShowExtraSmallMessageBox(
            string title,
            MessageBoxIcon icon,
            Workaction primaryWorkaction,
            IEnumerable<Workaction> workactions,
            string content,
            Action<Workaction> resultCallback);

        /// <summary>
        /// Opens a message box with a extra small geometry, a number of worksaction buttons, an
        ///  explicit flag to hide itself and a callback, together with a content.
        /// </summary>
        /// <remarks>
        /// This is needed since message boxes can either be hidden by the service (no result callback) but also
        /// hidden by the initiator by calling the service methods HideMessageBox or HideAllMessageBoxes. While calling
        /// hidemessagebox the callback is also called. The hide workaction is though not reported.
        /// </remarks>
        /// <param name="title">The header text for the box</param>
        /// <param name="icon">The icon, given as MessageBoxIcon enumeration, displayed in the box top left corner</param>
        /// <param name="hideWorkaction">The workaction the message box service will report to the initaitor
        /// of the message box as having been selected. This is to be able to know that it was this
        /// service that initiated the workaction, as opposed to the user, and therefore deem it
        /// well-behaved.</param>
        /// <param name="primaryWorkaction">The primary workaction. When a user has a keyboard attached,
        /// pressing the enter-key selects this action</param>
        /// <param name="workactions">The workaction buttons. The buttons can have either a position (1,2,3) or
        ///     a cancel or add flag (see workaction)</param>
        /// <param name="content">The content text of the box</param>
        /// <param name="resultCallback">The result callback, called when the return workaction is selected.
        /// By providing this callback, it is requested that someone else hides the box through this
        /// service.</param>
        /// <returns>The message box Guid for later hiding</returns>
        Guid ShowExtraSmallMessageBox(
            string title,
            MessageBoxIcon icon,
            Workaction hideWorkaction,
            Workaction primaryWorkaction,
            IEnumerable<Workaction> workactions,
            string content,
            Action<Workaction> resultCallback);

        /// <summary>
        /// Opens a message box with a extra small geometry, a number of worksaction buttons and a callback, together
        /// with a content
        /// </summary>
        /// <param name="title">The header text for the box</param>
        /// <param name="icon">The graphical asset hash icon, displayed in the box top left corner</param>
        /// <param name="primaryWorkaction">The primary workaction. When a user has a keyboard attached,
        /// pressing the enter-key selects this action</param>
        /// <param name="workactions">The workaction buttons. The buttons can have either a position (1,2,3) or
        ///     a cancel or add flag (see workaction)</param>
        /// <param name="content">The content text of the box</param>
        /// <param name="resultCallback">The result callback, called when the return workaction is selected.
        /// By providing this callback, it is requested that someone else hides the box through this
        /// service.</param>
        /// <returns>Returns the message box Guid for later hiding</returns>
        Guid ShowExtraSmallMessageBox(
            string title,
            string icon,
            Workaction primaryWorkaction,
            IEnumerable<Workaction> workactions,
            string content,
            Action<Workaction> resultCallback);

        /// <summary>
        /// Opens a message box with a extra small geometry, a number of worksaction buttons, an
        ///  explicit flag to hide itself and a callback, together with a content.
        /// </summary>
        /// <remarks>
        /// This is needed since message boxes can either be hidden by the service (no result callback) but also
        /// hidden by the initiator by calling the service methods HideMessageBox or HideAllMessageBoxes. While calling
        /// hidemessagebox the callback is also called. The hide workaction is though not reported.
        /// </remarks>
        /// <param name="title">The header text for the box</param>
        /// <param name="icon">The icon, given as graphical asset hash, displayed in the box top left corner</param>
        /// <param name="hideWorkaction">The workaction the message box service will report to the initaitor
        /// of the message box as having been selected. This is to be able to know that it was this
        /// service that initiated the workaction, as opposed to the user, and therefore deem it
        /// well-behaved.</param>
        /// <param name="primaryWorkaction">The primary workaction. When a user has a keyboard attached,
        /// pressing the enter-key selects this action</param>
        /// <param name="workactions">The workaction buttons. The buttons can have either a position (1,2,3) or
        ///     a cancel or add flag (see workaction)</param>
        /// <param name="content">The content text of the box</param>
        /// <param name="resultCallback">The result callback, called when the return workaction is selected.
        /// By providing this callback, it is requested that someone else hides the box through this
        /// service.</param>
        /// <returns>The message box Guid for later hiding</returns>
        Guid ShowExtraSmallMessageBox(
            string title,
            string icon,
            Workaction hideWorkaction,
            Workaction primaryWorkaction,
            IEnumerable<Workaction> workactions,
            string content,
            Action<Workaction> resultCallback);

        /// <summary>
        /// Shows a service request message box with the given title.
        /// </summary>
        Guid ShowServiceRequestMessageBox(string title);

        /// <summary>
        /// Shows a service request message box with the given title, optionally with a transparent background.
        /// </summary>
        Guid ShowServiceRequestMessageBox(string title, bool transparentBackground);

        /// <summary>
        /// Shows a message box with content being worksactions.
        /// </summary>
        /// <param name="title">Title for the message box</param>
        /// <param name="icon">Icon for the message box. If no image exists, place default text.</param>
        /// <param name="workactions">The worksaction selections shown </param>
        /// <param name="resultCallback">Callback after result</param>
        /// <returns>The message box Guid for later hiding</returns>
        Guid ShowMultipleWorkactionMessageBox(
            string title, 
            string icon, 
            IEnumerable<Workaction> workactions,
            Action<Workaction> resultCallback);

        /// <summary>
        /// Shows a message box with a list of worksactions.
        /// </summary>
        /// <param name="workactions">List of workactions shown</param>
        /// <param name="resultCallback">Callback after result</param>
        /// <returns>The message box Guid for later hiding</returns>
        Guid ShowMoreWorkactionMessageBox(
            IEnumerable<Workaction> workactions,
            Action<Workaction> resultCallback);

        /// <summary>
        /// Shows a service device error message box
        /// </summary>
        /// <param name="title">The message title</param>
        /// <param name="icon">The message icon</param>
        /// <param name="content">The error contents</param>
        /// <param name="resultCallback">Callback after result</param>
        /// <returns>The message box Guid for later hiding</returns>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        Guid ShowServiceDeviceErrorsMessageBox(
            string title,
            string icon,
            IEnumerable<TextArea> content,
            Action resultCallback);

        /// <summary>
        /// Hides a message box
        /// </summary>
        /// <param name="identifier">Message box if for identifying the box</param>
        /// <returns>Returns true if box was found and hidden</returns>
        bool HideMessageBox(Guid identifier);

        /// <summary>
        /// Hide all message boxes. Busy indicator message boxes are an exception
        /// </summary>
        void HideAllMessageBoxes();

        /// <summary>
        /// True while at least one message box opened through this service is still shown; raised
        /// through PropertyChanged so bindings can react when boxes open or close.
        /// </summary>
        bool IsMessageBoxShown { get; }

        /// <summary>
        /// Tracked apart from IsMessageBoxShown because busy indicator boxes are left open by
        /// HideAllMessageBoxes and must be hidden by their Guid.
        /// </summary>
        bool IsBusyIndicatorShown { get; }
    }
}
