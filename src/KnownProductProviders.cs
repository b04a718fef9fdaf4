using System;
using System.Collections.Generic;

namespace Obvivia.Interfaces.OrderProvider
{
    /// <summary>
    /// This class stores the list of <see cref="ProductProvider"/> that are targetable from the current host.
    /// <p/>
    /// This class contains a means to register the product provider mechanism with the host for notifications.
    /// As part of the registration, the types of notifications must be specified.
    /// <p/>
    /// There are two kinds of notifications: provider update requests and customization requests.
    /// </summary>
    public class KnownProductProviders
    {
        #region Provider update event handling skeleton

        /// <summary>
        /// A registry shared by the whole process. It is not synchronized, so adding providers and
        /// reading them back are expected to happen on one thread.
        /// </summary>
        static List<ProductProvider> lstProviders = new List<ProductProvider>();

        /// <summary>
        /// Backing delegates let the event add and remove accessors be static, and let null mean
        /// that no host is attached.
        /// </summary>
        static RequestUpdateHandler updateRequestHandlers;
        /// <summary>
        /// This event should be called by the host from a user interface to request that the IProductProviders refresh as much
        /// as safe their internet resources, etc.
        /// <p/>
        /// Since this event blocks until completion, the <see cref="IProductProvider.ProductUpdateStatus"/> may be used to determine how to best wait
        /// <p/>
        /// The selection of a <see cref="IProductProvider"/> is still enabled and available during an update.  However, note that that a <see cref="IProductProvider"/> may be
        /// able to tell it is out of date via some other method, and refuse to allow ordering
        /// </summary>
        public static event RequestUpdateHandler ProviderUpdateRequest
        {
            add { updateRequestHandlers += value; }
            remove { updateRequestHandlers -= value; }
        }

        static RequestCustomHandler customizeRequestHandlers;
        /// <summary>
        /// Hooking this event is what makes CanCustomize true.
        /// </summary>
        public static event RequestCustomHandler CustomizeRequest
        {
            add { customizeRequestHandlers += value; }
            remove { customizeRequestHandlers -= value; }
        }

        #endregion
        #region General API methods

        /// <summary>
        /// This method takes a new <see cref="ProductProvider"/>, supplied by the application wishing to integrate
        /// this product provider into ordering with a sophisticated host.
        /// </summary>
        /// <param name="Target">Product provider to add</param>
        public static void Add(ProductProvider Target)
        {
            // Duplicates are skipped using the provider's Equals method, so the same instance is
            // never registered twice.
            if (!lstProviders.Contains(Target))
                lstProviders.Add(Target);

            return;
        }

        /// <summary>
        /// This member simply returns the array of product providers
        /// </summary>
        public static ProductProvider [] AllProviders
        {
            get
            {
                // Returns a copy, so callers can enumerate it while Add changes the list.
                return lstProviders.ToArray();
            }
        }

        /// <summary>
        /// This call to the host is what asks the product providers to request Product updates
        /// </summary>
        /// <param name="Host">Host control/form</param>
        /// <param name="ForceUpdates">If <c>true</c> always update; if <c>false</c> ask each product provider its <see cref="ProductProvider.ProductUpdateStatus"/> and only
        /// update the (probably internet) resources if its response is <see cref="IProductProvider.ProductUpdateStatus"/></param>
        public static void RequestUpdates(System.Windows.Forms.Control Host, bool ForceUpdates)
        {
            // Fails loudly instead of doing nothing when no host has subscribed, because the
            // update can only run through a handler.
            if (null == updateRequestHandlers) throw new Exception("The 'ProviderUpdateRequest' event handler has not been hooked");
            // All subscribers run one after another on the calling thread, and this call blocks
            // until the last one returns.
            updateRequestHandlers(Host, ForceUpdates);
        }

        public static bool CanCustomize
        {
            get
            {
                // Hosts should check this before calling Customize, which throws when no handler
                // is attached.
                return (null != customizeRequestHandlers);
            }
        }

        /// <summary>
        /// This call to the host initiates user interactable customization of the product providers
        /// </summary>
        /// <param name="Host">Host window</param>
        public static void Customize(System.Windows.Forms.Control Host)
        {
            if (null == customizeRequestHandlers) throw new Exception("The 'CustomizeRequest' event handler has not been hooked");
            customizeRequestHandlers(Host);
        }

        #endregion
        #region Internal methods
        public static void Shutdown()
        {
            if (null == lstProviders)
                return;

            foreach (ProductProvider pp in lstProviders)
            {
                try
                {
                    // Errors from one provider are swallowed so that the remaining providers still
                    // get shut down. The registered providers stay in the list afterwards.
                    pp.Shutdown();
                }
                catch
                { }
            }
        }

        #endregion
    }
}
