using System;

namespace IDRSNET
{
	public class CImagePluginManager
	{
		#region Public methods
        /// <summary>
        /// This method registers an externally defined plugin instance to the list of plugins.
        /// </summary>
        public static void RegisterPlugin(IBaseImagePlugin argImagePlugin)
        {
            try
            {
				
            WGImagePluginManager.RegisterPlugin(argImagePlugin);
			}
            finally
            {
				GC.KeepAlive(argImagePlugin);
			}
        }

        /// <summary>
        /// This method returns the image plugin with the specified index.
        /// </summary>
        public static IBaseImagePlugin GetAt(uint uiIndex)
        {
            try
            {
				
            return WGImagePluginManager.GetAt(uiIndex);
			}
            finally
            {
				GC.KeepAlive(uiIndex);
			}
        }

        /// <summary>
        /// This method removes the image plugin with the specified index from the list of plugins.
        /// </summary>
        public static void RemoveAt(uint uiIndex)
        {
            try
            {
				
            WGImagePluginManager.RemoveAt(uiIndex);
			}
            finally
            {
				GC.KeepAlive(uiIndex);
			}
        }

        /// <summary>
        /// This method removes all plugins from the list of plugins.
        /// </summary>
        public static void RemoveAll()
        {
			WGImagePluginManager.RemoveAll();
        }

        /// <summary>
        /// This method unloads all potentially loaded plugins.
        /// </summary>
        public static void Unload()
        {
			WGImagePluginManager.Unload();
        }

        #endregion

        #region Properties
        /// <summary>
        /// This method returns the plugin used if no specialized plugin handled an image.
        /// </summary>
        public static IBaseImagePlugin DefaultPlugin
        {
            get
            {
				return WGImagePluginManager.GetDefaultPlugin();

			}
        }

        /// <summary>
        /// This method returns the number of plugins in the list of plugins.
        /// </summary>
        public static uint PluginCount
        {
            get
            {
				return WGImagePluginManager.GetPluginCount();

			}
        }

        #endregion

	}
}
