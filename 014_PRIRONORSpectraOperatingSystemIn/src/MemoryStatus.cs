using System;

namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    /// <summary>
    /// Provides detailed memory status.
    /// </summary>
    public struct MemoryStatus
    {
        /// <summary>
        /// Fields are written only by FromNative; a default instance has every value zero.
        /// </summary>
        private uint _memoryLoad;
        private ulong _totalPhysical;
        private ulong _availablePhysical;
        private ulong _totalPageFile;
        private ulong _availablePageFile;
        private ulong _totalVirtual;
        private ulong _availableVirtual;

        /// <summary>
        /// Gets the memory load.
        /// </summary>
        /// <value>Memory load.</value>
        public uint MemoryLoad 
        { 
            get 
            { 
                return this._memoryLoad; 
            } 
        }
        
        /// <summary>
        /// Gets the total physical memory.
        /// </summary>
        /// <value>Total physical memory</value>
        public ulong TotalPhysical 
        { 
            get 
            { 
                return this._totalPhysical; 
            } 
        }
        
        /// <summary>
        /// Gets the available physical memory.
        /// </summary>
        /// <value>Available physical memory.</value>
        public ulong AvailablePhysical 
        { 
            get 
            { 
                return this._availablePhysical; 
            } 
        }
        
        /// <summary>
        /// Gets the total page file memory.
        /// </summary>
        /// <value>Total page file memory.</value>
        public ulong TotalPageFile 
        { 
            get 
            { 
                return this._totalPageFile; 
            } 
        }
        
        /// <summary>
        /// Gets the available page file memory.
        /// </summary>
        /// <value>Available page file memory.</value>
        public ulong AvailablePageFile 
        { 
            get 
            { 
                return this._availablePageFile; 
            } 
        }
        
        /// <summary>
        /// Gets the total virtual memory.
        /// </summary>
        /// <value>Total virtual memory.</value>
        public ulong TotalVirtual 
        { 
            get 
            { 
                return this._totalVirtual; 
            } 
        }
        
        /// <summary>
        /// Gets the available virtual memory.
        /// </summary>
        /// <value>Available virtual memory.</value>
        public ulong AvailableVirtual 
        { 
            get 
            { 
                return this._availableVirtual; 
            } 
        }

        /// <summary>
        /// Invokes the == operation.
        /// </summary>
        /// <param name='left'> 
        /// Left value.
        /// </param>
        /// <param name='right'> 
        /// Right value.
        /// </param>
        /// <returns> 
        /// Bool true or false.
        /// </returns> 
        public static bool operator ==(MemoryStatus left, MemoryStatus right)
        {
            // Both operators go through Equals(object), so the right operand is boxed on every
            // comparison.
            return left.Equals(right);
        }

        /// <summary>
        /// Invokes the != operation.
        /// </summary>
        /// <param name='left'> 
        /// Left value.
        /// </param>
        /// <param name='right'> 
        /// Right value.
        /// </param>
        /// <returns> 
        /// Bool true or false.
        /// </returns> 
        public static bool operator !=(MemoryStatus left, MemoryStatus right)
        {
            return !left.Equals(right);
        }

        /// <summary>
        /// Checks if the object is equal.
        /// </summary>
        /// <param name='obj'> 
        /// Object.
        /// </param>
        /// <returns> 
        /// Bool true or false.
        /// </returns>
        public override bool Equals(object obj)
        {
            // Null and any other type compare unequal rather than throwing.
            if (!(obj is MemoryStatus))
            {
                return false;
            }
            MemoryStatus memoryStatus = (MemoryStatus)obj;
            // All seven fields take part, so two snapshots are equal only if every figure matches
            // exactly.
            return (this._memoryLoad == memoryStatus._memoryLoad
                && this._totalPhysical == memoryStatus._totalPhysical
                && this._availablePhysical == memoryStatus._availablePhysical
                && this._totalPageFile == memoryStatus._totalPageFile
                && this._availablePageFile == memoryStatus._availablePageFile
                && this._totalVirtual == memoryStatus._totalVirtual
                && this._availableVirtual == memoryStatus._availableVirtual);
        }

        /// <summary>
        /// Gets the hash code.
        /// </summary>
        /// <returns> 
        /// Hash code.
        /// </returns>
        public override int GetHashCode()
        {
            // ValueType.GetHashCode is derived from the fields, so equal snapshots get equal hash
            // codes.
            return base.GetHashCode();
        }

        /// <summary>
        /// The native structure is only read here, never modified.
        /// </summary>
        internal static MemoryStatus FromNative(ref OperatingSystemNativeMethods.MEMORYSTATUSEX nativeStatus)
        {
            MemoryStatus ret = new MemoryStatus();
            ret._memoryLoad = nativeStatus.DwMemoryLoad;
            // ToUInt64 widens each native field to the ulong the properties expose.
            ret._totalPhysical = nativeStatus.DwTotalPhys.ToUInt64();
            ret._availablePhysical = nativeStatus.DwAvailPhys.ToUInt64();
            ret._totalPageFile = nativeStatus.DwTotalPageFile.ToUInt64();
            ret._availablePageFile = nativeStatus.DwAvailPageFile.ToUInt64();
            ret._totalVirtual = nativeStatus.DwTotalVirtual.ToUInt64();
            ret._availableVirtual = nativeStatus.DwAvailVirtual.ToUInt64();

            return ret;
        }
    }

}
