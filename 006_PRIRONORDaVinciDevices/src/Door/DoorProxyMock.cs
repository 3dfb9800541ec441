/*
 * Simulates a door controller in memory. CreateDoors builds DoorMock objects for a device type,
 * keys them by Identifier in a dictionary and subscribes to each one's PropertyChanged. The
 * IDoorProxy methods then read or change those mocks directly, and each overload without a timeout
 * passes null to the overload that takes one. When a door's CurrentStatus changes, the new status
 * is sent to CallbackServer through the business worker, and every property change is raised again
 * from this object. CreateDoors must run first, because the door calls look doors up with the
 * dictionary indexer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using PRIRONOR.DaVinci.Base.Collections;
using PRIRONOR.DaVinci.Devices.Door.Generated;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.MtRpc;

namespace PRIRONOR.DaVinci.Devices.Door
{
	[SuppressMessage("ReSharper", "UnusedMember.Global")]
	public class DoorProxyMock : IDoorProxy, IDoorCallbackStub, IDisposable
	{
		#region Events & Handler

		public event EventHandler<PropertyChangedEventArgs> PropertyChanged;
		/// <summary>
		/// Worker that runs the callback-server notifications, so status updates reach
		/// CallbackServer through it rather than inside the door's property setter.
		/// </summary>
		private readonly IWorker _businessWorker;

		/// <summary>
		/// Receives PropertyChanged from every DoorMock created in CreateDoors, so the sender is
		/// always one of those mocks.
		/// </summary>
		private void DoorMockOnPropertyChanged(object sender, PropertyChangedEventArgs args) {
			if (args.PropertyName.Equals("CurrentStatus")) {
				// Reads the property once, so the null check and the queued task use the same
				// server even if CallbackServer is reassigned in between.
				var callbackServer = CallbackServer;
				if (callbackServer != null) {
					var mock = (DoorMock) sender;
					// The task captures the mock and reads Id, CurrentStatus and IsPushPull only
					// when the worker runs it.
					_businessWorker.DoTask(() =>
					{
						callbackServer.OnDoorStatusUpdate(mock.Id, mock.CurrentStatus, mock.IsPushPull);
					});
				}
			}

			// All property changes, including CurrentStatus, are passed on to this object's own
			// subscribers with this object as sender.
			var eventHandler = PropertyChanged;
			eventHandler?.Invoke(this, args);
		}

		#endregion

		#region Ctor/Dtor

		public DoorProxyMock(IWorker businessWorker) {
			_businessWorker = businessWorker.ThrowIfNull(nameof(businessWorker));
		}

		#endregion

		#region IProxy Properties

		public short InterfaceId => 13;

		public byte InterfaceVersion => 0;

		public byte TargetNodeId { get; internal set; }

		/// <summary>
		/// Each read returns a new empty list, so this mock registers no response or request
		/// handlers.
		/// </summary>
		public IEnumerable<ResponseHandlerDefinition> ResponseHandlerDefinitions =>
			new List<ResponseHandlerDefinition>();

		public IEnumerable<RequestHandlerDefinition<IDoorCallbackServer>> RequestHandlerDefinitions =>
			new List<RequestHandlerDefinition<IDoorCallbackServer>>();

		#endregion

		#region Doors

		public IDictionary<Identifier, DoorMock> Doors => _doors;
		private readonly IDictionary<Identifier, DoorMock> _doors =
			new Dictionary<Identifier, DoorMock>();

		#endregion

		#region Methods/Properties from ICallbackStub

		public IDoorCallbackServer CallbackServer { get; set; }		// DaVinci receives updates about the status of the doors

		#endregion

		#region Methods

		/// <summary>
		/// Dictionary.Add throws if an identifier is already present, so calling this twice with
		/// the same device type fails on the second call. ModulusDosingLift and any type not listed
		/// create no doors.
		/// </summary>
		public void CreateDoors(SerialRpcDevice.DeviceType deviceType) {
			switch (deviceType) {
				case SerialRpcDevice.DeviceType.MagnusCellConnector: {
					// Radial door
					var doorMock = new DoorMock(Identifier.Radial);
					doorMock.PropertyChanged += DoorMockOnPropertyChanged;
					_doors.Add(Identifier.Radial, doorMock);
					break;
				}
				case SerialRpcDevice.DeviceType.ModulusFlapDrive: {
					// Pusher
					var doorMock = new DoorMock(Identifier.Flap);
					doorMock.PropertyChanged += DoorMockOnPropertyChanged;
					_doors.Add(Identifier.Flap, doorMock);
					break;
				}
				case SerialRpcDevice.DeviceType.ModulusDosingLift: {
					break;
				}
				case SerialRpcDevice.DeviceType.ModulusCalDoorInclino: {
					// Symmetric doors
					var doorMock = new DoorMock(Identifier.SideLeft);
					doorMock.PropertyChanged += DoorMockOnPropertyChanged;
					_doors.Add(Identifier.SideLeft, doorMock);

					doorMock = new DoorMock(Identifier.SideRight);
					doorMock.PropertyChanged += DoorMockOnPropertyChanged;
					_doors.Add(Identifier.SideRight, doorMock);

					break;
				}
				case SerialRpcDevice.DeviceType.ModulusTopDoor: {
					// Top door
					var doorMock = new DoorMock(Identifier.Top);
					doorMock.PropertyChanged += DoorMockOnPropertyChanged;
					_doors.Add(Identifier.Top, doorMock);

					break;
				}
				case SerialRpcDevice.DeviceType.ModulusInnerDoor: {
					// Asymmetric doors
					var doorMock = new DoorMock(Identifier.InnerLeft);
					doorMock.PropertyChanged += DoorMockOnPropertyChanged;
					_doors.Add(Identifier.InnerLeft, doorMock);

					doorMock = new DoorMock(Identifier.InnerRight);
					doorMock.PropertyChanged += DoorMockOnPropertyChanged;
					_doors.Add(Identifier.InnerRight, doorMock);

					break;
				}
			}
		}

		#endregion

		#region Methods from DoorProxy

		public void MoveRadialDoor(Command command, int? millisecondsTimeout) {
			// Throws KeyNotFoundException unless a MagnusCellConnector radial door was created.
			var radialDoor = _doors[Identifier.Radial];

			// OpenLeft and OpenRight both move to 100 and Close moves to 0. The toggle commands
			// leave the door unchanged, and any other value throws.
			switch (command) {
				case Command.OpenLeft:
					radialDoor.Move(100);
					break;

				case Command.OpenRight:
					radialDoor.Move(100);
					break;

				case Command.Close:
					radialDoor.Move(0);
					break;

				case Command.ToggleRight:
				case Command.ToggleLeft:
					break;

				default:
					throw new ArgumentOutOfRangeException(nameof(command));
			}
		}

		public void MoveRadialDoor(Command command) {
			MoveRadialDoor(command, null);
		}

		/// <summary>
		/// The two arrays are read pairwise by index. For example, identifiers for SideLeft and
		/// SideRight with widths {50, 0} move the left door to 50 and the right door to 0. If the
		/// width array is shorter, an IndexOutOfRangeException is thrown after the earlier doors
		/// have already moved.
		/// </summary>
		public void MoveLinearDoors(ushort[] identifierIndex, byte[] openingWidthInPercent, int? millisecondsTimeout) {
			for (Int32 i = 0; i < identifierIndex.Length; i++) {
				var door = _doors[(Identifier) identifierIndex[i]];
				door.Move(openingWidthInPercent[i]);
			}
		}

		public void MoveLinearDoors(ushort[] identifierIndex, byte[] openingWidthInPercent) {
			MoveLinearDoors(identifierIndex, openingWidthInPercent, null);
		}

		public Status GetCurrentStatus(Identifier identifier, int? millisecondsTimeout) {
			return _doors[identifier].CurrentStatus;
		}

		public Status GetCurrentStatus(Identifier identifier) {
			return GetCurrentStatus(identifier, null);
		}

		public byte GetCurrentOpeningWidth(Identifier identifier, int? millisecondsTimeout) {
			// Reports the mock's current position as the opening width.
			return _doors[identifier].CurrentPosition ;
		}

		public byte GetCurrentOpeningWidth(Identifier identifier) {
			return GetCurrentOpeningWidth(identifier, null);
		}

		public void SetPushPullOpeningWidth(Identifier identifier, byte openingWidth, int? millisecondsTimeout) {
			_doors[identifier].PushPullOpeningWidth = openingWidth;
		}

		public void SetPushPullOpeningWidth(Identifier identifier, byte openingWidth) {
			SetPushPullOpeningWidth(identifier, openingWidth, null);
		}

		public void EnablePushPull(Identifier identifier, bool enable, int? millisecondsTimeout) {
			_doors[identifier].IsPushPullEnabled = enable;
		}

		public void EnablePushPull(Identifier identifier, bool enable) {
			EnablePushPull(identifier, enable, null);
		}

		public Model GetModel(int? millisecondsTimeout) {
			// The model depends only on how many doors exist. After ModulusTopDoor alone the count
			// is 1, giving Rotating. After ModulusInnerDoor the count is 2, and with no doors it
			// is 0; both give Asymmetric.
			return _doors.Count == 1 ? Model.Rotating : Model.Asymmetric;
		}

		public Model GetModel() {
			return GetModel(null);
		}

		#endregion
		#region Overrides

		/// <summary>
		/// Produces one line per door, in dictionary enumeration order.
		/// </summary>
		public override string ToString() {
			var sb = new StringBuilder();
			foreach (var door in _doors) {
				sb.AppendLine(door.Value.ToString());
			}

			return sb.ToString();
		}
		#endregion
		#region IDisposable

		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void Dispose(bool disposing) {
			if (disposing) {
				// Disposes every DoorMock in the dictionary; the dictionary itself keeps its
				// entries.
				_doors.DoForEach(door =>
				{
					door.Value.Dispose();
				});
			}
		}
		#endregion
	}
}
