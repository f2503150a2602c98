/*
 * The picture box resizes to the image inside a filling, auto-scrolling panel, so an image bigger
 * than the client area gets scroll bars rather than being scaled.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Talrilia.TalbeVo.Support
{
    /// <summary>
    /// Shows DisplayImage at full size, scrollable.
    /// </summary>
    public class FrmDisplayImage : Form
    {
        private Panel _panel;
        private PictureBox _pictureBox;

        public FrmDisplayImage()
        {
            InitializeComponent();
        }

        public Image DisplayImage
        {
            get { return _pictureBox.Image; }
            set { _pictureBox.Image = value; }
        }

        private void InitializeComponent()
        {
            this._panel = new System.Windows.Forms.Panel();
            this._pictureBox = new System.Windows.Forms.PictureBox();
            this._panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._pictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // _panel
            // 
            this._panel.AutoScroll = true;
            this._panel.Controls.Add(this._pictureBox);
            this._panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._panel.Name = "_panel";
            // 
            // _pictureBox
            // 
            this._pictureBox.Location = new System.Drawing.Point(0, 0);
            this._pictureBox.Name = "_pictureBox";
            this._pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this._pictureBox.TabStop = false;
            // 
            // FrmDisplayImage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Controls.Add(this._panel);
            this.Name = "FrmDisplayImage";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this._panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._pictureBox)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
