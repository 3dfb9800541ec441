using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Transactions;

namespace PRIRONOR.DaVinci.Base
{
	/// <summary>
	/// đòi hỏi Trình cấu hình cho các thiết lập (trong trường hợp này nó sẽ là thể hiện IConfiguration). 
	/// Tương tự, nó cũng đòi hỏi một dịch vụ giao dịch (trong trường hợp này nó sẽ là thể hiện ILockTransactionScopeFactory).
	/// Đối tượng NotifyingSettingsProvider cung cấp kết nối với những thể hiện của Trình cấu hình và dịch vụ giao dịch.
	/// Nhiều phương thức của nó được biết đến từ những lớp truy cập thiết lập. 
	/// Chúng tự tạo chuyển tiếp những cuộc gọi đến dịch vụ giao dịch và thiết lập Trình cung cấp. Nếu ban hành hoặc hoàn trả
	/// giao dịch, đối tượng SettingsEnlistment được đăng ký và hoạt động OnPropertyChanged có thể được gọi, phụ thuộc vào 
	/// kết quả giao dịch.
	/// </summary>
	public class NotifyingSettingsProvider
		:
		INotifyPropertyChanged
	{
		#region Constructor
		/// <constructor>
		/// Hàm tạo đòi hỏi một kiểu tham số IConfiguration có tên là settingsProvider và dịch
		/// vụ thuộc kiếu ILockTransactionScopeFactory có tên là transactionService.
		/// </constructor>
		public NotifyingSettingsProvider(
			IConfiguration settingsProvider,
			ILockTransactionScopeFactory transactionService)
		{
			this._settingsProvider = settingsProvider.ThrowIfNull("settingsProvider");
			this._transactionService = transactionService.ThrowIfNull("transactionService");
		}
		#endregion

		#region Methods
		#region Public
		public void SetProperty(string propertyName, string value)
		{
			this.CheckTransactionScope(propertyName);
			this._settingsProvider.SetProperty(propertyName, value);
			// The event is raised at once, even inside a transaction, before its outcome is known.
			this.OnPropertyChanged(propertyName);
		}

		public void SetProperty<T>(string propertyName, T value)
			where T : struct, IConvertible
		{
			this.CheckTransactionScope(propertyName);
			this._settingsProvider.SetProperty(propertyName, value);
			this.OnPropertyChanged(propertyName);
		}

		public void SetProperty<T>(string propertyName, Nullable<T> value)
			where T : struct, IConvertible
		{
			this.CheckTransactionScope(propertyName);
			this._settingsProvider.SetProperty(propertyName, value);
			this.OnPropertyChanged(propertyName);
		}

		public void SetEnumProperty<T>(string propertyName, T value)
			where T : struct, IConvertible
		{
			this.CheckTransactionScope(propertyName);
			this._settingsProvider.SetEnumProperty(propertyName, value);
			this.OnPropertyChanged(propertyName);
		}

		public void SetEnumProperty<T>(string propertyName, Nullable<T> value)
			where T : struct, IConvertible
		{
			this.CheckTransactionScope(propertyName);
			this._settingsProvider.SetEnumProperty(propertyName, value);
			this.OnPropertyChanged(propertyName);
		}

		public T GetDefinedPropertyOrUpdateWithDefault<T>(string propertyName, T defaultValueUsedWhenMissing)
			where T : struct, IConvertible
		{
			// Reads skip the transaction check and raise no change event.
			return this._settingsProvider.GetProperty(propertyName, defaultValueUsedWhenMissing);
		}

		public Nullable<T> GetDefinedPropertyOrUpdateWithDefault<T>(string propertyName, Nullable<T> defaultValueUsedWhenMissing)
			where T : struct, IConvertible
		{
			return this._settingsProvider.GetProperty(propertyName, defaultValueUsedWhenMissing);
		}

		public T GetDefinedEnumPropertyOrUpdateWithDefault<T>(string propertyName, T defaultValueUsedWhenMissing)
			where T : struct, IConvertible
		{
			return this._settingsProvider.GetEnumProperty(propertyName, defaultValueUsedWhenMissing);
		}

		public Nullable<T> GetDefinedEnumPropertyOrUpdateWithDefault<T>(string propertyName, Nullable<T> defaultValueUsedWhenMissing)
			where T : struct, IConvertible
		{
			return this._settingsProvider.GetEnumProperty(propertyName, defaultValueUsedWhenMissing);
		}

		public string GetDefinedPropertyOrUpdateWithDefault(string propertyName, string defaultValueUsedWhenMissing)
		{
			return this._settingsProvider.GetProperty(propertyName, defaultValueUsedWhenMissing);
		}

		public Guid GetDefinedGuidPropertyOrUpdateWithDefault(string propertyName, string defaultValueUsedWhenMissing)
		{
			string valueRead = this._settingsProvider.GetProperty(propertyName, defaultValueUsedWhenMissing);

			// A null or empty value read maps to Guid.Empty. Any other value must parse as a Guid,
			// or the constructor throws FormatException.
			return String.IsNullOrEmpty(valueRead) ? Guid.Empty : new Guid(valueRead);
		}

		public void SetGuidProperty(string propertyName, Guid value)
		{
			// Stored in the Guid's default string form, which
			// GetDefinedGuidPropertyOrUpdateWithDefault parses back.
			this.SetProperty(propertyName, value.ToString());
		}
		#endregion
		#region INotifyPropertyChanged Members
		/// <summary>
		/// Xảy ra khi một sự thay đổi trên thuộc tính.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Báo cho đăng ký lắng nghe thay đổi đó xảy ra.
		/// </summary>
		public void OnPropertyChanged(string propertyName)
		{
			// Copying the delegate first stops a listener that unsubscribes on another thread from
			// causing a call on null between the check and the call.
			PropertyChangedEventHandler propertyChangedEventHandlers = this.PropertyChanged;

			if (propertyChangedEventHandlers != null)
			{
				propertyChangedEventHandlers(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		#endregion
		#region #private#
		private NotifyingSettingsProvider.SettingsEnlistment _enlistment;
		private readonly IConfiguration _settingsProvider;
		private readonly ILockTransactionScopeFactory _transactionService;

		private void CheckTransactionScope(string propertyName)
		{
			ITransaction transaction = _transactionService.CurrentTransaction;

			// Outside an active transaction nothing is recorded, and the change is announced only
			// once, by the caller.
			if (transaction != null
				&& transaction.TransactionInformation.Status == TransactionStatus.Active)
			{
				// There is one enlistment per transaction. It is created and enlisted on the first
				// change and only collects names after that. Commit and Rollback clear the field,
				// so the next transaction enlists anew.
				if (_enlistment == null)
				{
					this._enlistment = new NotifyingSettingsProvider.SettingsEnlistment(this);
					transaction.EnlistVolatile(this._enlistment, EnlistmentOptions.None);
				}

				this._enlistment.Register(propertyName);
			}
		}

		public void Commit()
		{
			this._enlistment = null;
		}

		public void Rollback(IEnumerable<string> propertyNames)
		{
			this._enlistment = null;

			// Listeners were already told when each value was set, so after a rollback every
			// changed name is announced again, once per name. Setting "A", "B", "A" registers
			// three names and raises two events.
			foreach (string propertyName in propertyNames.Distinct())
			{
				this.OnPropertyChanged(propertyName);
			}
		}
		#endregion

		#endregion

		#region SettingsEnlistment
		/// <summary>
		/// đại diện cho đăng ký được sử dụng cho giao dịch hiện hành.
		/// 
		/// đối tượng SettingsEnlistment sẽ được khởi tạo nếu giao dịch hiện hành đang hoạt động. Khi khởi tạo đăng ký được đưa ra
		/// cho lớp para mét Trình cung cấp cài đặt, implements đăng ký là IEnlistmentNotification.
		/// </summary>
		private class SettingsEnlistment
			:
			IEnlistmentNotification
		{
			#region Constructor

			public SettingsEnlistment(NotifyingSettingsProvider settings)
			{
				this.Settings = settings.ThrowIfNull("settings");
				// Names are kept in call order with duplicates; Rollback removes the duplicates.
				this.ChangedProperties = new List<string>();
			}

			#endregion

			#region Properties
			/// <summary>
			/// chi tiết là các thông tin ở nhà cung cấp, được dùng khi giao dịch ban hành.
			/// </summary>
			private NotifyingSettingsProvider Settings { get; set; }

			/// <summary>
			/// chi tiết gồm danh sách các thuộc tính đã thay đổi, được sử dụng trong hoạt động truy hồi.
			/// </summary>
			private IList<string> ChangedProperties { get; set; }
			#endregion

			#region IEnlistmentNotification Members

			/// <summary>
			/// chỉ gọi enlistment.Done.
			/// </summary>
			public void InDoubt(IEnlistment enlistment)
			{
				// The outcome is unknown here, so no event is raised and the enlistment is just
				// completed.
				enlistment.Done();
			}

			/// <summary>
			/// Trong hoạt động vẹn toàn hai giai đoạn, hoạt động chuẩn bị xác nhận rằng đăng ký đã sẵn sàng
			/// bằng cách gọi preparingEnlistment.Prepared.
			/// </summary>
			public void Prepare(IPreparingEnlistment preparingEnlistment)
			{
				// Always votes prepared, because this enlistment keeps only the changed names and
				// has nothing to check.
				preparingEnlistment.Prepared();
			}

			/// <summary>
			/// Được sử dụng khi giao dịch được ban hành: báo cho Trình cung cấp cài đặt và hoàn tất
			/// đăng ký ( enlistment.Done ).
			/// </summary>
			public void Commit(IEnlistment enlistment)
			{
				// Commit raises no events, since listeners were told at set time; it only ends the
				// enlistment.
				Settings.Commit();
				enlistment.Done();
			}

			/// <summary>
			/// Được sử dụng khi giao dịch được hoàn trả: báo lại thay đổi cho các thuộc tính đã thay đổi
			/// và hoàn tất đăng ký (enlistment.Done).
			/// </summary>
			public void Rollback(IEnlistment enlistment)
			{
				Settings.Rollback(this.ChangedProperties);
				enlistment.Done();
			}

			public void Register(string name)
			{
				this.ChangedProperties.Add(name);
			}

			#endregion
		}
		#endregion
	}
}
