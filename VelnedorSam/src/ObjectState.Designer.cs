#pragma warning disable 1591

namespace Velnedor.Sam
{
    using System.ComponentModel;
    using System.Windows.Forms;

    partial class ObjectState
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components;
        private ImageList imageList16;
        private ImageList imageList32;
        private ImageList imageList64;
        private ImageList imageList256;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ObjectState));
            this.imageList16 = new System.Windows.Forms.ImageList(this.components);
            this.imageList32 = new System.Windows.Forms.ImageList(this.components);
            this.imageList64 = new System.Windows.Forms.ImageList(this.components);
            this.imageList256 = new System.Windows.Forms.ImageList(this.components);
            //
            // imageList16
            //
            this.imageList16.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList16.ImageStream")));
            this.imageList16.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList16.Images.SetKeyName(0, "ok16.bmp");
            this.imageList16.Images.SetKeyName(1, "down16.bmp");
            this.imageList16.Images.SetKeyName(2, "exclaim16.bmp");
            this.imageList16.Images.SetKeyName(3, "unknown16.bmp");
            this.imageList16.Images.SetKeyName(4, "unknown16.bmp");
            this.imageList16.Images.SetKeyName(5, "exclaim16.bmp");
            this.imageList16.Images.SetKeyName(6, "stop16.bmp");
            this.imageList16.Images.SetKeyName(7, "stop16.bmp");
            //
            // imageList32
            //
            this.imageList32.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList32.ImageStream")));
            this.imageList32.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList32.Images.SetKeyName(0, "ok32.bmp");
            this.imageList32.Images.SetKeyName(1, "down32.bmp");
            this.imageList32.Images.SetKeyName(2, "exclaim32.bmp");
            this.imageList32.Images.SetKeyName(3, "unknown32.bmp");
            this.imageList32.Images.SetKeyName(4, "unknown32.bmp");
            this.imageList32.Images.SetKeyName(5, "stop32.bmp");
            this.imageList32.Images.SetKeyName(6, "stop32.bmp");
            //
            // imageList64
            //
            this.imageList64.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList64.ImageStream")));
            this.imageList64.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList64.Images.SetKeyName(0, "ok64.bmp");
            this.imageList64.Images.SetKeyName(1, "down64.bmp");
            this.imageList64.Images.SetKeyName(2, "exclaim64.bmp");
            this.imageList64.Images.SetKeyName(3, "unknown64.bmp");
            this.imageList64.Images.SetKeyName(4, "unknown64.bmp");
            this.imageList64.Images.SetKeyName(5, "exclaim64.bmp");
            this.imageList64.Images.SetKeyName(6, "stop64.bmp");
            this.imageList64.Images.SetKeyName(7, "stop64.bmp");
            //
            // imageList256
            //
            this.imageList256.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList256.ImageStream")));
            this.imageList256.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList256.Images.SetKeyName(0, "ok256.bmp");
            this.imageList256.Images.SetKeyName(1, "down256.bmp");
            this.imageList256.Images.SetKeyName(2, "exclaim256.bmp");
            this.imageList256.Images.SetKeyName(3, "unknown256.bmp");
            this.imageList256.Images.SetKeyName(4, "unknown256.bmp");
            this.imageList256.Images.SetKeyName(5, "exclaim256.bmp");
            this.imageList256.Images.SetKeyName(6, "stop256.bmp");
            this.imageList256.Images.SetKeyName(7, "stop256.bmp");
        }

        #endregion
    }
}
