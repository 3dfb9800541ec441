/*
 * Immutable message describing a dosing head connecting or disconnecting, built only through
 * static factory methods that all feed one private constructor. Connected variants carry a head
 * type, disconnected variants leave HeadType null, and overloads without a location leave Location
 * null. Only CreateAlreadyConnected sets WasAlreadyConnected to true, so receivers can tell a head
 * that was already attached from a new connection.
 */
using System;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead
{
    /// <summary>
    /// Connection state notification message for a dosing head.
    /// </summary>
    public class DosingHeadConnectionStateChangedNotification
    {
        public static DosingHeadConnectionStateChangedNotification CreateConnected(Guid headId, DosingHeadType headType)
        {
            return new DosingHeadConnectionStateChangedNotification(headId, headType, null, false);
        }

        /// <summary>
        /// A disconnected notification built here carries neither a head type nor a location.
        /// </summary>
        public static DosingHeadConnectionStateChangedNotification CreateDisconnected(Guid headId)
        {
            return new DosingHeadConnectionStateChangedNotification(headId, null, null, false);
        }

        public static DosingHeadConnectionStateChangedNotification CreateConnected(
            Guid headId,
            DosingHeadType headType,
            DosingHeadLocation location)
        {
            return new DosingHeadConnectionStateChangedNotification(headId, headType, location, false);
        }

        public static DosingHeadConnectionStateChangedNotification CreateAlreadyConnected(
            Guid headId,
            DosingHeadType headType,
            DosingHeadLocation location)
        {
            return new DosingHeadConnectionStateChangedNotification(headId, headType, location, true);
        }

        public static DosingHeadConnectionStateChangedNotification CreateDisconnected(Guid headId, DosingHeadLocation location)
        {
            return new DosingHeadConnectionStateChangedNotification(headId, null, location, false);
        }

        /// <summary>
        /// The type and location are nullable here so the disconnected and location-less factories
        /// can pass null, and the public properties expose those same nulls unchanged.
        /// </summary>
        private DosingHeadConnectionStateChangedNotification(
            Guid headId,
            DosingHeadType? headType,
            DosingHeadLocation? location,
            bool wasAlreadyConnected)
        {
            HeadId = headId;
            HeadType = headType;
            Location = location;
            WasAlreadyConnected = wasAlreadyConnected;
        }

        public Guid HeadId { get; private set; }

        public DosingHeadType? HeadType { get; private set; }

        public DosingHeadLocation? Location { get; private set; }

        public bool WasAlreadyConnected { get; private set; }
    }
}
