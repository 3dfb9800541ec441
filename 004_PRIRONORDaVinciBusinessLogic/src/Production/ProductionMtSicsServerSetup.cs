/*
 * Pairs one production adapter's virtual serial port with the MT-SICS server that the factory
 * builds on that port, so both can be driven and released together. The constructor creates the
 * server at once. Update sets the server's operating mode and can send I4. Dispose releases the
 * server first and then closes and disposes the port. After disposal, Update throws
 * ObjectDisposedException.
 */
using System;
using System.IO;
using log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.Communication.Serial;

namespace PRIRONOR.DaVinci.BusinessLogic.Production
{
    internal class ProductionMtSicsServerSetup : IDisposable
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(ProductionMtSicsServerSetup));    
        
        private readonly string _productionAdapterName;
        private IVirtualSerialPort _virtualSerialPort;
        private IProductionMtSicsServer _mtSicsServer;
        private bool _disposed;

        /// <summary>
        /// The server is built here from the port passed in, so the port should already be set up;
        /// ProductionMtSicsService creates and opens it before calling this constructor.
        /// </summary>
        public ProductionMtSicsServerSetup(string productionAdapterName, IVirtualSerialPort virtualSerialPort, Factory<ISerialPort, IProductionMtSicsServer> sicsServerFactory)
        {
            _productionAdapterName = productionAdapterName;
            _virtualSerialPort = virtualSerialPort;
            _mtSicsServer = sicsServerFactory.ThrowIfNull("sicsServerFactory")(virtualSerialPort);
        }

        public string PortName
        {
            get { return _virtualSerialPort.PortName; }
        }

        public string ProductionAdapterName
        {
            get { return _productionAdapterName; }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The mode is assigned before SendI4, so any I4 goes out after the new mode is in place.
        /// After disposal this throws ObjectDisposedException, using the adapter name as the object
        /// name.
        /// </summary>
        public void Update(ProductionMtSicsServerOperatingMode operatingMode, bool sendI4)
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(_productionAdapterName);
            }

            _mtSicsServer.OperatingMode = operatingMode;
            if (sendI4)
            {
                _mtSicsServer.SendI4();
            }
        }

        /// <summary>
        /// Does nothing on a second call, because _disposed is already set. _disposed is set only
        /// on the disposing path, and the server is disposed before the port it was built on is
        /// closed.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _disposed = true;
                    if (_mtSicsServer != null)
                    {
                        _mtSicsServer.Dispose();
                        _mtSicsServer = null;
                    }
                    if (_virtualSerialPort != null)
                    {
                        try
                        {
                            _virtualSerialPort.Close();
                            _virtualSerialPort.Dispose();
                        }
                        catch (IOException ex)
                        {
                            Logger.WarnFormat("Error disposing serial port {0}: {1}, {2}", _virtualSerialPort.PortName, ex.GetType().Name, ex.Message);
                        }
                        finally
                        {
                            _virtualSerialPort = null;
                        }
                    }
                }
            }
        }
    }
}
