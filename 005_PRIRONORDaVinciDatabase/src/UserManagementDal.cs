namespace PRIRONOR.DaVinci.Database
{
    using PRIRONOR.Spectra.Database;

    /// <summary>
    /// Data access layer of the user management: users, groups, memberships and group permissions.
    /// </summary>
    public class UserManagementDal : DataAccessLayer
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UserManagementDal"/> class.
        /// </summary>
        /// <param name="database">The database.</param>
        /// <param name="expectedVersion">The expected version of the database.</param>
        public UserManagementDal(IDatabase database, VersionInfo expectedVersion)
            : base(database, expectedVersion)
        {
            this.UserEntityRepository = new UserEntityRepository(this);
            this.GroupEntityRepository = new GroupEntityRepository(this);
            this.UserGroupEntityRepository = new UserGroupEntityRepository(this);
            this.GroupPermissionEntityRepository = new GroupPermissionEntityRepository(this);
        }

        public IUserEntityRepository UserEntityRepository { get; private set; }

        public IGroupEntityRepository GroupEntityRepository { get; private set; }

        public IUserGroupEntityRepository UserGroupEntityRepository { get; private set; }

        public IGroupPermissionEntityRepository GroupPermissionEntityRepository { get; private set; }

        public override void OnConnectionOpened()
        {
        }

        public override void OnConnectionClosed()
        {
        }
    }
}
