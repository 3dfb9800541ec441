using System;
using System.Diagnostics.CodeAnalysis; // Because SuppressMessageAttribute(...) for FxCopCodeViolations does not work at certain places/CSharp constructs!
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;

namespace PRIRONOR.DaVinci.BusinessLogic.Utilities
{
    /// <summary>
    /// Provides a simple access to the User (e.g. used to save audittrails).
    /// </summary>
    public class User
    {
        #region Fields

        /// <summary>
        /// Both shared instances are created once per process, so the two factory methods below
        /// always hand back the same object rather than a fresh one.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
        private static readonly User LabXUser = new User(DefaultAuthenticatedUser.LabXUser);

        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
        private static readonly User NoUserManagementUser = new User(DefaultAuthenticatedUser.DefaultLocalUser);

        private readonly long _userId;
        private readonly string _name;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Creates a <see cref="User" /> which is used when no user management is enabled, which means the theoretical no one is logged in and local.
        /// </summary>
        /// <returns>All users have logged on locally that is calling this property!</returns>
        public static User CreateNoUserManagementUser()
        {
            // The same static instance is returned on every call, so callers must not rely on
            // getting a distinct object.
            return NoUserManagementUser;
        }

        /// <summary>
        /// Create a <see cref="User"/> which is used when any operation is done from Labx.
        /// </summary>
        /// <returns>All users have logged on locally that is calling this property!</returns>
        public static User CreateLabXUser()
        {
            return LabXUser;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="User"/> class.
        /// </summary>
        /// <param name="user">The user.</param>
        public User(IUser user)
        {
            // The id and name are copied once here, so later changes to the IUser are not
            // reflected in this instance.
            _userId = user.UserId;
            _name = user.Name;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="User"/> class.
        /// </summary>
        /// <param name="userId">The user id.</param>
        /// <param name="name">The name.</param>
        public User(long userId, string name)
        {
            _userId = userId;
            _name = name;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets the user identifier.
        /// </summary>
        public long UserId
        {
            get 
            {
                return _userId;
            }
        }
        /// <summary>
        /// Gets the name.
        /// </summary>
        public string Name
        {
            get 
            {
                return _name;
            }
        }
        #endregion Properties

        #region Overrides of Object

        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <returns>
        /// true if the specified object  is equal to the current object; otherwise, false.
        /// </returns>
        /// <param name="obj">The object to compare with the current object. </param>
        [SuppressMessage("Microsoft.Usage", "CA2231:OverloadOperatorEqualsOnOverridingValueTypeEquals")]
        public override bool Equals(object obj)
        {
            // Equality is decided by UserId alone, so two instances with the same id but different
            // names compare equal.
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // Comparing exact runtime types keeps a derived class from ever being equal to a base
            // User with the same id.
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((User) obj);
        }

        /// <summary>
        /// Serves as a hash function for a particular type. 
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // The hash uses only UserId, matching Equals, so instances can act as dictionary keys
            // by id.
            return UserId.GetHashCode();
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Equalses the specified other.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns></returns>
        protected bool Equals(User other)
        {
            // Throws NullReferenceException if other is null; the object overload screens out null
            // before calling this.
            return UserId == other.UserId;
        }

        #endregion Protected methods
    }
}
