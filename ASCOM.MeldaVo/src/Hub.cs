/*
 * Keeps track of which clients are connected, in a dictionary keyed by client ID where true means
 * connected and false means registered only. A client gets its ID from GetUniqueDriverId, which
 * also registers it as not connected. ConnectClient then marks it connected, and DisconnectClient
 * drops the entry entirely. aClientIsStillConnected and IsClientConnected answer from the same
 * dictionary, and ForceHubDisconnect empties it. The event helpers start each subscriber
 * asynchronously and catch exceptions thrown by the handlers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Jalrobex;

namespace ASCOM.MeldaVo
{
    public class Hub
    {
        const char newline = '\n';
        /// <summary>
        /// Keys are client IDs. A value of false means the ID was handed out but the client has not
        /// connected, or a disconnect was recorded before removal.
        /// </summary>
        private Dictionary<string, bool> clientConnections = new Dictionary<string, bool>();

        public Hub(string driverId)
        {
            EventLogger.LogMessage("Constructing NON-STATIC Hub class instance " + driverId, TraceLevel.Info);
            // The constructor replaces the dictionary with a fresh empty one; driverId is only
            // written to the log.
            clientConnections = new Dictionary<string, bool>();
        }

        public bool aClientIsStillConnected
        {
            get
            {
                // Only entries set to true count, so IDs that are registered but not connected do
                // not keep the hub alive.
                int connectionCount = clientConnections.Count(c => (c.Value == true));

                if (connectionCount > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        #region Events Code
        /// <summary>
        /// Completes a BeginInvoke started by TriggerAnEvent, so an exception thrown by a handler
        /// surfaces here, is caught, and goes no further than a console line.
        /// </summary>
        private static void EndAsyncEvent(IAsyncResult iar)
        {
            // The cast to the Remoting AsyncResult is what gives access to the delegate that was
            // started, so that EndInvoke can be called on it.
            var ar = (System.Runtime.Remoting.Messaging.AsyncResult)iar;
            var invokedMethod = (EventHandler)ar.AsyncDelegate;
            try
            {
                invokedMethod.EndInvoke(iar);
            }
            catch
            {
                // Handle any exceptions that were thrown by the invoked method
                Console.WriteLine("An event listener went kaboom!");
            }
        }

        /// <summary>
        /// Each subscriber is started separately on its own BeginInvoke, so a slow or throwing
        /// handler does not hold up the others; the sender is this hub and the arguments are empty.
        /// </summary>
        private void TriggerAnEvent(EventHandler EH)
        {
            // Event will be null if there are no subscribers
            if (EH == null) return;

            // Safely invoke each handler asynchronously
            Delegate[] Delegates = EH.GetInvocationList();
            if (Delegates != null)
                for (int i = 0; i < Delegates.Count(); i++)
                    (Delegates[i] as EventHandler).BeginInvoke(this, EventArgs.Empty, EndAsyncEvent, new object[] { });
        }
        #endregion

        #region Other Methods

        public void ForceHubDisconnect()
        {
            EventLogger.LogMessage("Forcing All Clients and Hub to disconnect", TraceLevel.Info);
            // Registered but unconnected IDs are removed too, so any client still holding an old
            // ID reads as disconnected, and that ID can be handed out again.
            clientConnections.Clear();
        }

        /// <summary>
        /// The result is the base ID plus the smallest counter not already a key. If "X0" is taken
        /// and "X1" is free, the first pass sets "X0" again with the counter at 1, and the second
        /// pass sets "X1" and stops.
        /// </summary>
        public string GetUniqueDriverId(string baseDriverId)
        {
            int intValue = 0;
            string uniqueID = baseDriverId;

            uniqueID = baseDriverId + intValue.ToString();

            while (clientConnections.ContainsKey(uniqueID))
            {
                uniqueID = baseDriverId + intValue.ToString();
                intValue = intValue + 1;
            }

            EventLogger.LogMessage("Acquired unique Driver id (" + uniqueID + ") for driver with base ID " + baseDriverId, TraceLevel.Info);

            //Seems like we need to add at least an inactive client request to start the game:
            clientConnections.Add(uniqueID, false);
            return uniqueID;

        } //EndGetUniqueID

        /// <summary>
        /// ConnectClient also accepts IDs that never came from GetUniqueDriverId, adding them
        /// directly as connected.
        /// </summary>
        public void ConnectClient(string uniqueID)
        {
            EventLogger.LogMessage("Request received to connect client: " + uniqueID, TraceLevel.Info);
            if (!clientConnections.ContainsKey(uniqueID))
            {
                clientConnections.Add(uniqueID, true);
            }
            else
            {
                clientConnections[uniqueID] = true;
            }
        }

        /// <summary>
        /// Removing a missing or null ID (a client that never connected) does nothing.
        /// </summary>
        public void RemoveClient(string uniqueID)
        {
            if (uniqueID != null)
                clientConnections.Remove(uniqueID);
        }

        /// <summary>
        /// The entry is removed rather than left as false. IsClientConnected then returns false for
        /// it, and GetUniqueDriverId may hand the same ID to another client.
        /// </summary>
        public void DisconnectClient(string uniqueID)
        {
            EventLogger.LogMessage("Disconnecting Client: " + uniqueID, TraceLevel.Info);

            if (clientConnections.ContainsKey(uniqueID))
            {
                clientConnections[uniqueID] = false;
                clientConnections.Remove(uniqueID);
            }
            else { EventLogger.LogMessage("Attempted to disconnect client (" + uniqueID + ") but item was not found in connection list.", TraceLevel.Warning); }
        }

        /// <summary>
        /// An unknown ID returns false. The catch also turns the exception that Dictionary throws
        /// on a null key into false, which is how an instance that never registered reads as
        /// disconnected.
        /// </summary>
        public bool IsClientConnected(string uniqueID)
        {
            try
            {
                if (clientConnections.ContainsKey(uniqueID))//is client valid
                {
                    return clientConnections[uniqueID];
                } //is client valid
                else
                {
                    return false;
                }

            }
            catch
            {
                return false;
            }
        }

        #endregion
    }
}
