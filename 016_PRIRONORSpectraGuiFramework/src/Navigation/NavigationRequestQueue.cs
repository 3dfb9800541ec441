using System;
using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.Spectra.GuiFramework.Navigation
{
    /// <summary>
    /// This class handles queueing NavigationRequest instances while a 
    /// navigation operation is running.  The requested Scope or Context
    /// may not be immediately available if metadata needs to be downloaded.
    /// </summary>
    class NavigationRequestQueue
    {
        /// <summary>
        /// The check runs before adding, so up to 21 requests can be held.
        /// </summary>
        private const int MaximumNumberOfRequests = 20;
        private readonly LinkedList<NavigationRequest<Scope, Context>> _queue = new LinkedList<NavigationRequest<Scope, Context>>();

        internal void Enqueue(NavigationRequest<Scope, Context> request)
        {
            // Only Immediately and Sequential can be placed; any other trigger would break the
            // ordering EnqueueCore keeps.
            if (request.Trigger != NavigationTriggerStrategy.Immediately && request.Trigger != NavigationTriggerStrategy.Sequential)
            {
                throw new ArgumentException("The request does not specify a valid trigger strategy.");
            }
            if (_queue.Count > MaximumNumberOfRequests)
            {
                throw new InvalidOperationException("The number of navigation requests exceeded the maximum.");
            }
            EnqueueCore(request);
        }

        private void EnqueueCore(NavigationRequest<Scope, Context> request)
        {
            // Sequential navigations are always added to the end of the queue.
            if (request.Trigger == NavigationTriggerStrategy.Sequential)
            {
                _queue.AddLast(request);
                return;
            }

            // The queue holds all immediate requests first and sequential ones after; an immediate
            // request may go at the end only while no sequential request is queued.
            if (_queue.Count == 0 || _queue.Last.Value.Trigger == NavigationTriggerStrategy.Immediately)
            {
                _queue.AddLast(request);
                return;
            }

            // If we get here, then this is an Immediate request and there is at least one sequential request running
            // OR queued.  We need to traverse each node and figure out if we should insert this request before the
            // current node.
            LinkedListNode<NavigationRequest<Scope, Context>> currentNode = _queue.First;
            // Inserts before the first non-immediate node; one exists because the last node is not
            // immediate.
            while (currentNode != null)
            {
                if (currentNode.Value.Trigger != NavigationTriggerStrategy.Immediately)
                {
                    _queue.AddBefore(currentNode, request);
                    return;
                }
                currentNode = currentNode.Next;
            }
        }

        /// <summary>
        /// Remove a completed request from the queue.
        /// </summary>
        /// <param name="completedRequest">Request that has been completed, and should
        /// be removed by the NavigationService or queued.</param>
        public void Dequeue(NavigationRequest<Scope, Context> completedRequest)
        {
            // Running or ready requests must stay queued, because GetPendingRequests uses them to
            // decide what may start.
            if (completedRequest.State != NavigationRequestState.Completed)
            {
                throw new InvalidOperationException("Navigation requests cannot be dequeued unless they have been completed.");
            }
            bool isRemoved = _queue.Remove(completedRequest);
            if (!isRemoved)
            {
                throw new InvalidOperationException("The specified request has not been queued.");
            }
        }

        /// <summary>
        /// Gets the subsequent requests that are ready to be handled.
        /// </summary>
        /// <returns>The queued requests.</returns>
        public ICollection<NavigationRequest<Scope, Context>> GetPendingRequests()
        {
            // Immediate requests run in parallel, so every ready one is returned; sequential
            // requests only run when no immediate one is pending or running.
            List<NavigationRequest<Scope, Context>> pendingRequests = new List<NavigationRequest<Scope, Context>>();

            // Handle immediate requests first.
            LinkedListNode<NavigationRequest<Scope, Context>> currentNode = _queue.First;
            bool runningRequestExists = false;
            while (currentNode != null)
            {
                NavigationRequest<Scope, Context> request = currentNode.Value;
                if (request.Trigger != NavigationTriggerStrategy.Immediately)
                {
                    break;
                }
                // Completed requests stay in the queue until dequeued and are skipped here.
                if (request.State < NavigationRequestState.Completed)
                {
                    if (request.State == NavigationRequestState.Running)
                    {
                        runningRequestExists = true;
                    }
                    if (request.State == NavigationRequestState.Ready)
                    {
                        pendingRequests.Add(request);
                    }
                }
                currentNode = currentNode.Next;
            }
            if (pendingRequests.Count > 0)
            {
                return pendingRequests;
            }

            // Handle sequential requests
            while (currentNode != null && !runningRequestExists && pendingRequests.Count == 0)
            {
                NavigationRequest<Scope, Context> request = currentNode.Value;
                if (request.State < NavigationRequestState.Completed)
                {
                    if (request.State == NavigationRequestState.Running)
                    {
                        // A running sequential request blocks those after it; the loop condition
                        // already stops at the first ready one.
                        pendingRequests.Clear();
                        runningRequestExists = true;
                    }
                    else if (request.State == NavigationRequestState.Ready && pendingRequests.Count == 0)
                    {
                        pendingRequests.Add(request);
                    }
                }
                currentNode = currentNode.Next;
            }
            return pendingRequests;
        }

        public IEnumerable<NavigationRequest<Scope, Context>> GetAllRequests()
        {
            // Returns a copy so callers can enumerate while the queue changes.
            return _queue.ToArray();
        }

        public int Count
        {
            get { return _queue.Count; }
        }
    }
}
