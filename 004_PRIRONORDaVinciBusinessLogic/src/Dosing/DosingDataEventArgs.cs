/*
 * Carries dosing-head notifications: one class reports a new initialization state, the other
 * reports a head being added to or removed from the head list. Every property is set once at
 * construction and has a private setter. List-change arguments can only be built through their two
 * static factories, which pair each change kind with its data.
 */
using System;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing
{
    //! <ContractReference Name="DosingHeadInitializationStateChangedEventArgs" CatalogueId="26506410" Version="475897881">
    public class DosingHeadInitializationStateChangedEventArgs : EventArgs
    {
        public DosingHeadInitializationStateChangedEventArgs( DosingHeadInitializationState dosingHeadInitializationState )
        {
            DosingHeadInitializationState = dosingHeadInitializationState;
        }

        //! <ContractItem Name="DosingHeadInitializationState" ItemId="1332382961" Value="512364129"/>
        public DosingHeadInitializationState DosingHeadInitializationState { get; private set; }
    }

    //! <ContractReference Name="DosingHeadListChangedEventArgs" CatalogueId="24072508" Version="314918814">
    public class DosingHeadListChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Private so that callers must use the factories, which keep ChangeType and the presence
        /// of HeadType consistent.
        /// </summary>
        private DosingHeadListChangedEventArgs( Guid headId, DosingHeadType? headType, DosingHeadLocation dosingHeadLocation, ChangeType changeType )
        {
            HeadId = headId;
            HeadType = headType;
            DosingHeadLocation = dosingHeadLocation;
            ChangeType = changeType;
        }

        /// <summary>
        /// Added entries always carry a non-null HeadType.
        /// </summary>
        public static DosingHeadListChangedEventArgs CreateAddToListEventArgs( Guid headId, DosingHeadType headType, DosingHeadLocation dosingHeadLocation )
        {
            var doasingHeadListChangedEventArgs = new DosingHeadListChangedEventArgs( headId, headType, dosingHeadLocation, ChangeType.Added );
            return doasingHeadListChangedEventArgs;
        }

        /// <summary>
        /// A removal knows no head type, so HeadType is null; subscribers must check it before use.
        /// </summary>
        public static DosingHeadListChangedEventArgs CreateRemoveFromListEventArgs( Guid headId, DosingHeadLocation dosingHeadLocation )
        {
            var doasingHeadListChangedEventArgs = new DosingHeadListChangedEventArgs( headId, null, dosingHeadLocation, ChangeType.Removed );
            return doasingHeadListChangedEventArgs;
        }

        //! <ContractItem Name="HeadId" ItemId="2048510034" Value="2143963971"/>
        public Guid HeadId { get; private set; }

        //! <ContractItem Name="HeadType" ItemId="2048510034" Value="1842014678"/>
        public DosingHeadType? HeadType { get; private set; }

        //! <ContractItem Name="DosingHeadLocation" ItemId="2048510034" Value="2022726946"/>
        public DosingHeadLocation DosingHeadLocation { get; private set; }

        //! <ContractItem Name="ChangeType" ItemId="2048510034" Value="536793415"/>
        public ChangeType ChangeType { get; private set; }
    }
}
