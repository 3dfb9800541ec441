using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    /// <summary>
    /// Represents the root-level interface of a weighing method.
    /// </summary>
    public interface IWeighingMethod : System.ComponentModel.INotifyPropertyChanged, System.ICloneable, System.IDisposable
    {
        /// <summary>
        /// Gets or sets the tolerance profile.
        /// </summary>
        IToleranceProfile ToleranceProfile { get; set; }

        /// <summary>
        /// Fires after item templates collection has been changed.
        /// </summary>
        event System.EventHandler ItemTemplatesCollectionChanged;

        /// <summary>
        /// Gets a value indicating whether this method is new.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is new; otherwise, <c>false</c>.
        /// </value>
        /// <remarks>
        /// A new method is not persisted yet and therefore has no method Id;
        /// </remarks>
        bool IsNew { get; }

        /// <summary>
        /// Gets WeighingMethod identifier.
        /// </summary>
        /// <remarks>
        /// Returns null for new method instances that are not persisted yet;
        /// </remarks>
        System.Nullable<long> MethodId { get; }

        /// <summary>
        /// Gets method group identifier;
        /// </summary>
        /// <value>
        /// Default is 1;
        /// </value>
        /// <remarks>
        /// Methods with the same group id belong to the same version group;
        /// Identical group id of different entries means, that they are versions of the same base method;
        /// </remarks>
        long MethodGroup { get; }


        /// <summary>
        /// Gets creation date and time.
        /// </summary>
        System.DateTime CreatedAt { get; }

        /// <summary>
        /// Gets the name of the Windows user that created the method.
        /// </summary>
        /// <value>The name of the Windows user that created the method.</value>
        string CreatedBy { get; }

        /// <summary>
        /// Gets a value indicating whether the aggregate weighing method or any of its sub-objects has been changed since it has been loaded or persisted.
        /// </summary>
        /// <value>
        /// <c>true</c> if the weighing method has been changed; otherwise, <c>false</c>.
        /// </value>
        bool HasRecursiveChanged { get; }

        /// <summary>
        /// Gets method status.
        /// </summary>
        MethodStatus Status { get; }

        /// <summary>
        /// Gets date and time of the last modification.
        /// </summary>
        System.DateTime LastEditedAt { get; }

        /// <summary>
        /// Gets the name of the Windows user that last modified the method.
        /// </summary>
        /// <value>The name of the Windows user that last modified the method.</value>
        string LastEditedBy { get; }

        /// <summary>
        /// Gets method version counter;
        /// </summary>
        int Version { get; }

        /// <summary>
        /// Gets the method type.
        /// </summary>
        MethodType MethodType { get; }

        /// <summary>
        /// Gets or sets the name of the method.
        /// </summary>
        string MethodName { get; set; }

        /// <summary>
        /// Gets or sets a comment for the method.
        /// </summary>
        string Comment { get; set; }

        /// <summary>
        /// Gets a flag whether the method is suitable for LFT StartUp, which means that all settings
        /// with significant influence on the process are locked;
        /// </summary>
        bool LftStartup { get; }

        /// <summary>
        /// Gets a flag whether the method is suitable for LFT StartUp (means all settings with influence
        /// on the process are locked) or not;
        /// </summary>
        bool IsLftStartupCompliant { get; }

        /// <summary>
        /// Gets a value indicating whether this instance can be saved as a predefined method;
        /// </summary>
        bool CanBeSavedAsPredefined { get; }

        /// <summary>
        /// Gets or sets whether this method has predefined items;
        /// </summary>
        bool PredefinedItems { get; set; }

        /// <summary>
        /// Gets a value indicating whether the SMARTRAC usage is enabled.
        /// </summary>
        bool IsSmartTracEnabled { get; }

        /// <summary>
        /// Gets or sets the number of task identifiers;
        /// </summary>
        byte TaskIdCount { get; set; }

        /// <summary>
        /// Gets the minimal number of task identifiers;
        /// </summary>
        byte MinTaskIdCount { get; }

        /// <summary>
        /// Gets the maximal number of task identifiers;
        /// </summary>
        byte MaxTaskIdCount { get; }

        /// <summary>
        /// Gets or sets the name of the first task identifier;
        /// </summary>
        string TaskIdName1 { get; set; }
        
        /// <summary>
        /// Gets or sets the name of the second task identifier;
        /// </summary>
        string TaskIdName2 { get; set; }
        
        /// <summary>
        /// Gets or sets the name of the third task identifier;
        /// </summary>
        string TaskIdName3 { get; set; }

        /// <summary>
        /// Gets or sets the default value for the first task identifier;
        /// </summary>
        string TaskIdDefault1 { get; set; }

        /// <summary>
        /// Gets or sets the default value for the second task identifier;
        /// </summary>
        string TaskIdDefault2 { get; set; }

        /// <summary>
        /// Gets or sets the default value for the third task identifier;
        /// </summary>
        string TaskIdDefault3 { get; set; }

        /// <summary>
        /// Gets or sets the suffix mode for mode of the first task identifier.
        /// </summary>
        IdentifierSuffix TaskIdMode1 { get; set; }

        /// <summary>
        /// Gets or sets the suffix mode for mode of the second task identifier.
        /// </summary>
        IdentifierSuffix TaskIdMode2 { get; set; }

        /// <summary>
        /// Gets or sets the suffix mode for mode of the third task identifier.
        /// </summary>
        IdentifierSuffix TaskIdMode3 { get; set; }

        /// <summary>
        /// Gets or sets the number of result identifiers;
        /// </summary>
        /// <value>
        /// The number of result identifiers.
        /// </value>
        byte ResultIdCount { get; set; }

        /// <summary>
        /// Gets the maximal number of result identifiers;
        /// </summary>
        /// <value>
        /// The maximal number of result identifiers.
        /// </value>
        byte MaxResultIdCount { get; }

        /// <summary>
        /// Gets or sets the name of the first result identifier;
        /// </summary>
        string ResultIdName1 { get; set; }

        /// <summary>
        /// Gets or sets the name of the second result identifier;
        /// </summary>
        string ResultIdName2 { get; set; }

        /// <summary>
        /// Gets or sets the name of the third result identifier;
        /// </summary>
        string ResultIdName3 { get; set; }

        /// <summary>
        /// Gets or sets the default value for the first result identifier;
        /// </summary>
        string ResultIdDefault1 { get; set; }
        
        /// <summary>
        /// Gets or sets the default value for the second result identifier;
        /// </summary>
        string ResultIdDefault2 { get; set; }

        /// <summary>
        /// Gets or sets the default value for the third result identifier;
        /// </summary>
        string ResultIdDefault3 { get; set; }
                 
        /// <summary>
        /// Gets the allowed combinations of result identifier modes;
        /// </summary>
        IEnumerable<IdentifierSuffix> AvailableResultIdModes { get; }

        /// <summary>
        /// Gets or sets the suffix mode for mode of the first result identifier.
        /// </summary>
        IdentifierSuffix ResultIdMode1 { get; set; }
        
        /// <summary>
        /// Gets or sets the suffix mode for mode of the second result identifier.
        /// </summary>
        IdentifierSuffix ResultIdMode2 { get; set; }
        
        /// <summary>
        /// Gets or sets the suffix mode for mode of the third result identifier.
        /// </summary>
        IdentifierSuffix ResultIdMode3 { get; set; }

        /// <summary>
        /// Gets or sets the action that is performed on transferred barcode scanner data.
        /// </summary>
        BarcodeScannerDataDestination BarcodeScannerDataDestination { get; set; }

        /// <summary>
        /// Gets allowed barcode scanner data destinations.
        /// </summary>
        IList<BarcodeScannerDataDestination> AvailableBarcodeScannerDataDestinations { get; }

        /// <summary>
        /// Gets or sets the unit in which the info weight should be displayed;
        /// </summary>
        System.Nullable<PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightUnit> InfoUnit { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is locked.
        /// </summary>
        bool Locked { get; set; }

        /// <summary>
        /// Gets or sets the cutting mode for labels;
        /// </summary>
        LabelCuttingMode LabelCuttingMode { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the automatic creation of a strip protocol is enabled.
        /// </summary>
        bool AutomaticStripProtocol { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the automatic creation of an office protocol is enabled.
        /// </summary>
        bool AutomaticOfficeProtocol { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether the automatic creation of a PDF protocol is enabled.
        /// </summary>
        bool AutomaticPdfProtocol { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether the automatic export is enabled.
        /// </summary>
        bool AutomaticExport { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether the automatic weight transfer is enabled.
        /// </summary>
        bool AutomaticWeightTransfer { get; set; }

        /// <summary>
        /// Gets a reference to the list of item templates;
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        List<IWeighingItemTemplate> ItemTemplates { get; }

        /// <summary>
        /// Gets a reference to the list of all (enabled and disabled) item templates;
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        List<IWeighingItemTemplate> AllItemTemplates { get; }

        /// <summary>
        /// Gets units which can be used as a result weight display unit for the method.
        /// </summary>
        /// <remarks>
        /// A list of all units which can be used to display result weights depending on the method's BalanceType.</remarks>
        IEnumerable<WeightUnit> AvailableDisplayUnits { get; }

        /// <summary>
        /// Gets units which can be used for measuring tolerances (active only).
        /// </summary>
        /// <remarks>A list of all units which can be used to set tolerance depending on the method's BalanceType.</remarks>
        IEnumerable<WeightUnit> AvailableToleranceUnits { get; }

        /// <summary>
        /// Gets units which can be used for setting automatic result/tare/zero threshold weight 
        /// as well as pre-tare weight.
        /// </summary>
        /// <remarks>A list of all units which can be used to set thresholds depending on the method's BalanceType.</remarks>
        IEnumerable<WeightUnit> AvailableThresholdUnits { get; }

        /// <summary>
        /// Gets units which can be used for the Info weight.
        /// </summary>
        IEnumerable<WeightUnit> AvailableInfoUnits { get; }

        /// <summary>
        /// Gets the current custom unit api definition from DDK driver.
        /// </summary>
        CustomUnitDefinition CurrentCustomUnitDefinition { get; }

        /// <summary>
        /// Gets a value indicating whether the method in the object has changed since it has been loaded or saved;
        /// </summary>
        bool HasChanged { get; }

        /// <summary>
        /// Gets a value whether the method is temporary, means it is not part of any task yet;
        /// </summary>
        bool IsTemporary { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is deleted.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is deleted; otherwise, <c>false</c>.
        /// </value>
        bool IsDeleted { get; }

        /// <summary>
        /// Gets a value defining, whether a change has changed a property of this object, that is tracked in an audit trail;
        /// </summary>
        bool HasAuditTrailRelevantChanges { get; }

        /// <summary>
        /// Creates a new temporary item template and calls its OnCreate() method;
        /// </summary>
        /// <returns>Created item template;</returns>
        IWeighingItemTemplate CreateItemTemplate();

        /// <summary>
        /// Adds a new temporary item template;
        /// </summary>
        /// <param name="itemTemplate">Item template to be added;</param>
        void AddItemTemplate(IWeighingItemTemplate itemTemplate);

        /// <summary>
        /// Deletes an item template;
        /// </summary>
        /// <remarks>If the item template is temporary, removes it from collection, otherwise marks status as deleted;</remarks>
        /// <param name="itemTemplate">Item template to be deleted;</param>
        void DeleteItemTemplate(IWeighingItemTemplate itemTemplate);

        /// <summary>
        /// Checks, whether moving a specified item template by a specified number of positions inside the collection is allowed;
        /// </summary>
        /// <param name="itemTemplate">Item template, which should be moved;</param>
        /// <param name="count">Number of position, which item should be moved by;</param>
        /// <returns>True, if moving is allowed, false otherwise;</returns>
        bool AllowMove(IWeighingItemTemplate itemTemplate, int count);

        /// <summary>
        /// Moves a specified item template by a specified number of positions inside the collection;
        /// </summary>
        /// <param name="itemTemplate">Item template, which should be moved;</param>
        /// <param name="count">Number of position, which item should be moved by;</param>
        /// <returns>True, if moving was succcessful, false otherwise;</returns>
        bool Move(IWeighingItemTemplate itemTemplate, int count);

        /// <summary>
        /// Validates the active units. This method should be used when scales is added.
        /// When method references to some balance type and scales is removed, this units could be unavailable. 
        /// This is the reason for validating this units on each Go to modify method.
        /// </summary>
        /// <param name="activeUnits">List of active units to validate.</param>
        /// <returns>True is all active units are available.</returns>
        bool ValidateActiveUnits(IEnumerable<WeightUnit> activeUnits);

        /// <summary>
        /// Gets a value indicating whether this instance has been disposed.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has been disposed; otherwise, <c>false</c>.
        /// </value>
        bool IsDisposed { get; }

        /// <summary>
        /// Creates another deep cloned instance of this method object and sets its name to the specified value.
        /// </summary>
        /// <param name="methodName">The name for the new method instance.</param>
        /// <returns>Clonec Method object.</returns>
        IWeighingMethod CreateClonedMethodWithNewName(string methodName);
    }
}
