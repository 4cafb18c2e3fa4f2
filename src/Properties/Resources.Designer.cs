namespace BridaTra.Properties
{
    /// <summary>
    /// Strongly typed access to Resources.resx: the toolbar images of the PDF viewer.
    /// </summary>
    internal class Resources
    {
        private static System.Resources.ResourceManager resourceMan;

        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new System.Resources.ResourceManager("BridaTra.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static System.Drawing.Bitmap zone
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("zone"); }
        }

        internal static System.Drawing.Bitmap image_resize_actual
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("image_resize_actual"); }
        }

        internal static System.Drawing.Bitmap magnifier_zoom_fit
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("magnifier_zoom_fit"); }
        }

        internal static System.Drawing.Bitmap magnifier_zoom_in
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("magnifier_zoom_in"); }
        }

        internal static System.Drawing.Bitmap magnifier_zoom_out
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("magnifier_zoom_out"); }
        }

        internal static System.Drawing.Bitmap control_double_180
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("control_double_180"); }
        }

        internal static System.Drawing.Bitmap control_180
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("control_180"); }
        }

        internal static System.Drawing.Bitmap control
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("control"); }
        }

        internal static System.Drawing.Bitmap control_double
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("control_double"); }
        }
    }
}
