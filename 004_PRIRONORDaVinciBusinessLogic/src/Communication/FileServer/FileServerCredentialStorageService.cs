/*
 * Keeps the file server login in two places: domain and user id go into the communication system
 * settings, while the password is encrypted to a Base64 string and saved in the password store
 * under the user id. LoadCredentials reads both back and decrypts the password, StoreCredentials
 * writes them, and DeleteCredentials clears them. Each of the three methods does its work inside a
 * LockScope on the shared ServiceLock.Instance, so the settings and the stored password are read
 * or changed within one scope.
 */
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Encryption;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.Spectra.BaseFramework;
using System.Net;
using NetworkCredential = System.Net.NetworkCredential;

namespace PRIRONOR.DaVinci.BusinessLogic.Communication.FileServer
{  
  public class FileServerCredentialStorageService : ICredentialStorageService
  {
    #region * Constructors

    public FileServerCredentialStorageService( IEncryptionService encryptionService,  IPasswordStorageService storageService )
    {
      ParameterHelper.ThrowIfNull( encryptionService, "encryptionService" );
      ParameterHelper.ThrowIfNull( storageService, "storageService" );

      _encryptionService = encryptionService;
      _passwordStorageService = storageService;
    }

    #endregion

    #region * Public Methods

    public System.Net.NetworkCredential LoadCredentials()
    {
      using ( new LockScope( ServiceLock.Instance ) )
      {
        string domain = SystemSettings.Communication.FileServerCredentialDomainName;
        string userId = SystemSettings.Communication.FileServerCredentialUserId;
        string password = null;

        // With no stored user id, the caller gets a credential whose user, password and domain are
        // all empty strings, not null.
        if ( string.IsNullOrEmpty( userId ) )
        {
          return new NetworkCredential( string.Empty, string.Empty, string.Empty );
        }

        var encryptedPassword = _passwordStorageService.LoadPassword( userId );
        // If a user id has no stored password, the returned credential has a null password. For
        // example, user "op" in domain "lab" with nothing in the store gives ("op", null, "lab").
        if ( !string.IsNullOrEmpty( encryptedPassword ) )
        {
          password = _encryptionService.DecryptFromBase64String( encryptedPassword );
        }

        return new NetworkCredential( userId, password, domain );
      }
    }

    public void StoreCredentials( System.Net.NetworkCredential credential )
    {
      ParameterHelper.ThrowIfNull( credential, "credential" );
      ParameterHelper.ThrowIfNullOrEmpty( credential.UserName, "UserName" );

      using ( new LockScope( ServiceLock.Instance ) )
      {
        SystemSettings.Communication.FileServerCredentialDomainName = credential.Domain;
        SystemSettings.Communication.FileServerCredentialUserId = credential.UserName;
     
        // An empty password removes any stored password for this user instead of storing an
        // encrypted empty string. The domain and user id above are written in either case.
        if ( !string.IsNullOrEmpty( credential.Password ) )
        {
          var encryptedPassword = _encryptionService.EncryptToBase64String( credential.Password );
          _passwordStorageService.StorePassword( encryptedPassword, credential.UserName );
        }
        else
        {
          _passwordStorageService.DeletePassword( credential.UserName );
        }
      }
    }

    public void DeleteCredentials()
    {
      using ( new LockScope( ServiceLock.Instance ) )
      {
        string userId = SystemSettings.Communication.FileServerCredentialUserId;
        // The stored password is keyed by user id, so it is deleted before the settings that hold
        // that id are set to null.
        if ( !string.IsNullOrEmpty( userId ) )
        {
          _passwordStorageService.DeletePassword( userId );
        }

        SystemSettings.Communication.FileServerCredentialDomainName = null;
        SystemSettings.Communication.FileServerCredentialUserId = null;
      }
    }

    #endregion

    #region * Private Members
    
    private readonly IPasswordStorageService _passwordStorageService;
    private readonly IEncryptionService _encryptionService;

    #endregion
  }
}
