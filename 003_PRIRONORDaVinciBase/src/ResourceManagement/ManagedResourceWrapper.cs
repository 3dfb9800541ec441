using System;

namespace PRIRONOR.DaVinci.Base.ResourceManagement
{
	public abstract class ManagedResourceWrapper<TManagedResource> : IManagedResource
		where TManagedResource : class
	{
		private readonly Boolean _isReadOnly;

		#region Constructor

		protected ManagedResourceWrapper(TManagedResource managedResource)
			: this(managedResource, false)
		{
			ManagedResource = managedResource;
        }

		#endregion
		
		#region Properties

		protected TManagedResource ManagedResource { get; private set; }

		#endregion

		/// <summary>
		/// Constructor which enables ReadOnly mode for this instance.
		/// </summary>
		/// <param name="managedResource">Managed resource this wrapper refers to.</param>
		/// <param name="isReadOnly">If set to true the object can only be used in read only mode.</param>
		protected ManagedResourceWrapper(TManagedResource managedResource, Boolean isReadOnly)
		{
			ManagedResource = managedResource;
			_isReadOnly = isReadOnly;
		}
	
        public void Invalidate()
		{
			// A read-only wrapper cannot be invalidated, because CheckValidManaged throws for it.
			// Invalidating twice also throws.
			CheckValidManaged();
			ManagedResource = null;
        }

	    /// <summary>
		/// Checks if the instance is referring to a valid resource handle which have not been released or invalidated.
		/// Access to wrapped application resouce that is already released is avoided.
		/// </summary>
		protected void CheckValidManaged()
		{
			if (ManagedResource == null)
			{
                // Null marks an invalidated wrapper. Every later checked access throws.
                throw new InvalidOperationException("Resource was used after resource has been invalidated.");
		    }

            // This check applies only to mutating access. Read access goes through
            // CheckValidReadOnly, which skips it.
            if(_isReadOnly)
            {
                throw new InvalidOperationException("Access is not allowed in read only mode.");
            }
		}

	    /// <summary>
		/// Checks if the instance is referring to a valid resource handle which have not been released or invalidated.
		/// Access to wrapped application resouce that is already released is avoided.
		/// </summary>
		protected void CheckValidReadOnly()
		{
			if (ManagedResource == null)
			{
                throw new InvalidOperationException("Resource was used after resource has been invalidated.");
		    }
		}
	}
}
