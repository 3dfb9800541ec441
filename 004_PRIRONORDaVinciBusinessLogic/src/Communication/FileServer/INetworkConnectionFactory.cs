/*
 * Contract that creates a connection for a network name and credential and hands the
 * INetworkConnection to a callback, either directly or asynchronously. TestConnectionAsync also
 * takes a directory, and its callback receives a credential, two strings, a WNetError and the
 * caller's value of type T.
 */
using System;
using System.Net;

namespace PRIRONOR.DaVinci.BusinessLogic.Communication.FileServer
{
    public interface INetworkConnectionFactory
    {
        void CreateConnection(string networkName, NetworkCredential credential, Action<INetworkConnection> connectionCreatedCallback);
        void CreateConnectionAsync(string networkName, NetworkCredential credential,
                                                Action<INetworkConnection> connectionCreatedCallback);
        void TestConnectionAsync<T>(string networkName, string directory, NetworkCredential credential, T param,
                                    Action<NetworkCredential, string, WNetError, string, T> connectionTestedCallback);
    } 

}
