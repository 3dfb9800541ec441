/*
 * Opens Windows network connections to a share and checks that a target directory can be used
 * through them. CreateConnection builds a NetworkConnection and hands it to the caller's callback,
 * and the async variants run the same work on the injected IWorker. TestConnectionAsync opens a
 * connection and disposes it at once, then reads its error code. When that code is Success, it
 * makes sure the directory exists. It then reports the credential, directory, code, message and
 * the caller's param to the callback. WNet wraps the native WNetAddConnection3 and
 * WNetCancelConnection2 calls.
 */
using PRIRONOR.DaVinci.Base.FileSystem;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using System;
using System.IO;
using System.Net;
using System.Security;
using Microsoft.Win32.SafeHandles;

namespace PRIRONOR.DaVinci.BusinessLogic.Communication.FileServer
{
  public class NetworkConnectionFactory : INetworkConnectionFactory
  {
    #region * Constructors

    public NetworkConnectionFactory( IWorker worker, IFileSystem fileSystem )
    {
      _worker = ParameterHelper.ThrowIfNull( worker, "worker" );
      _fileSystem = ParameterHelper.ThrowIfNull( fileSystem, "fileSystem" );
    }

    #endregion

    #region * INetworkConnectionFactory Members

    public void CreateConnection( string networkName, NetworkCredential credential, Action<INetworkConnection> connectionCreatedCallback )
    {
      // The connection is passed on without its ErrorCode being checked, so the callback must
      // inspect it.
      var connection = new NetworkConnection( networkName, credential );

      connectionCreatedCallback( connection );
    }

    public void CreateConnectionAsync( string networkName, NetworkCredential credential, Action<INetworkConnection> connectionCreatedCallback )
    {
      _worker.DoTask( () => CreateConnection( networkName, credential, connectionCreatedCallback ) );
    }

    public void TestConnectionAsync<T>( string networkName, string directory, NetworkCredential credential, T param, Action<NetworkCredential, string, WNetError, string, T> connectionTestedCallback )
    {
      // param is not used here; it is handed back unchanged to the callback together with the test
      // result.
      _worker.DoTask( () => CreateAndTestConnection( networkName, directory, credential, param, connectionTestedCallback ) );
    }

    #endregion

    #region * Private Methods

    private void CreateAndTestConnection<T>( string networkName, string directory, NetworkCredential credential, T param, Action<NetworkCredential, string, WNetError, string, T> connectionTestedCallback )
    {
      var connection = new NetworkConnection( networkName, credential );

      //Close connection to prevent session problems.
      connection.Dispose();

      NetworkConnectionCreatedCallback( connection, directory, credential, param, connectionTestedCallback );
    }

    private void NetworkConnectionCreatedCallback<T>( INetworkConnection connection, string directory, NetworkCredential credential, T param, Action<NetworkCredential, string, WNetError, string, T> connectionTestedCallback )
    {
      // On any code other than Success the directory is not touched, and the connection's own code
      // and message are reported as they are.
      var errorCode = (WNetError)connection.ErrorCode;
      var errorMessage = connection.ErrorMessage;

      if ( errorCode == WNetError.Success )
      {
        // Three exception types from checking or creating the directory become
        // ServerCannotPerformRequested, with the exception text as the message. Any other
        // exception leaves the method before the callback runs.
        try
        {
          //Create directory if it doesn't exist
          if ( !_fileSystem.Directory.Exists( directory ) )
          {
            _fileSystem.Directory.CreateDirectory( directory );
          }
        }
        catch ( NotSupportedException exc )
        {
          errorCode = WNetError.ServerCannotPerformRequested;
          errorMessage = exc.Message;
        }
        catch ( IOException exc )
        {
          errorCode = WNetError.ServerCannotPerformRequested;
          errorMessage = exc.Message;
        }
        catch ( UnauthorizedAccessException exc )
        {
          errorCode = WNetError.ServerCannotPerformRequested;
          errorMessage = exc.Message;
        }
      }

      connectionTestedCallback( credential, directory, errorCode, errorMessage, param );
    }

    #endregion

    #region * Private Members

    private readonly IWorker _worker;
    private readonly IFileSystem _fileSystem;

    #endregion
  }



  internal class WNet
  {
    #region * Public Methods

    [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "intptr" )]
    public static int AddConnection( IntPtr intPtr, ref Helpers.NetResource netResource, string password, string userName, uint options )
    {
      // Arguments reach the native call in its own order, password before user name, and the
      // native result code is returned unchanged; 0 means success.
      return Helpers.NativeMethods.WNetAddConnection3( intPtr, ref netResource, password, userName, options );
    }

    public static int AddConnection( IntPtr value, string remoteName, string userName, string password )
    {
      // Describes the remote share alone: a null LocalName means no local device is redirected to
      // it, and the flags passed on below are 0.
      var netResource = new Helpers.NetResource()
      {
        Scope = 0,
        DisplayType = 0, //Generic display network type
        ResourceType = 1, //Network drive
        Usage = 0,
        Provider = null,
        Comment = null,
        LocalName = null,
        RemoteName = remoteName
      };

      return AddConnection( value, ref netResource, password, userName, 0 );
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "PRIRONOR.DaVinci.BusinessLogic.Helpers.NativeMethods.WNetCancelConnection2(System.String,System.Int32,System.Boolean)" )]
    public static int CancelConnection( string name, uint options, bool isForce )
    {
      // Returns the native result code; isForce asks Windows to close the connection even when
      // files are open on it.
      return Helpers.NativeMethods.WNetCancelConnection2( name, options, isForce );
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "PRIRONOR.DaVinci.BusinessLogic.Helpers.NativeMethods.WNetCancelConnection2(System.String,System.Int32,System.Boolean)" )]
    public static int CancelConnection( string name, bool isForce )
    {
      // Same as the overload above, with the options flags fixed at 0.
      return Helpers.NativeMethods.WNetCancelConnection2( name, 0, isForce );
    }

    #endregion
  }
}
