namespace AutoUpdate
{
    partial class Main
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Main));
            this.picLogo = new System.Windows.Forms.PictureBox();
            this.lbl_status = new System.Windows.Forms.Label();
            this.pbarTotal = new System.Windows.Forms.ProgressBar();
            this.lblTip = new System.Windows.Forms.Label();
            this.pbarFile = new System.Windows.Forms.ProgressBar();
            this.lblkblength = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // picLogo
            // 
            this.picLogo.Image = AutoUpdate.Properties.Resources.OZ4jPCMXu();
            this.picLogo.Location = new System.Drawing.Point(8, 9);
            this.picLogo.Name = IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(424);
            this.picLogo.Size = new System.Drawing.Size(90, 83);
            this.picLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picLogo.TabIndex = 4;
            this.picLogo.TabStop = false;
            // 
            // lbl_status
            // 
            this.lbl_status.AutoSize = true;
            this.lbl_status.Location = new System.Drawing.Point(110, 9);
            this.lbl_status.Name = IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(450);
            this.lbl_status.Size = new System.Drawing.Size(65, 12);
            this.lbl_status.TabIndex = 6;
            this.lbl_status.Text = IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(468);
            // 
            // pbarTotal
            // 
            this.pbarTotal.Location = new System.Drawing.Point(104, 28);
            this.pbarTotal.Name = IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(482);
            this.pbarTotal.Size = new System.Drawing.Size(354, 12);
            this.pbarTotal.Step = 1;
            this.pbarTotal.TabIndex = 8;
            // 
            // lblTip
            // 
            this.lblTip.AutoSize = true;
            this.lblTip.Font = new System.Drawing.Font(IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(500), 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblTip.ForeColor = System.Drawing.Color.Green;
            this.lblTip.Location = new System.Drawing.Point(110, 80);
            this.lblTip.Name = IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(508);
            this.lblTip.Size = new System.Drawing.Size(347, 12);
            this.lblTip.TabIndex = 9;
            this.lblTip.Text = IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(524);
            // 
            // pbarFile
            // 
            this.pbarFile.Location = new System.Drawing.Point(104, 63);
            this.pbarFile.Name = IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(586);
            this.pbarFile.Size = new System.Drawing.Size(354, 12);
            this.pbarFile.TabIndex = 10;
            // 
            // lblkblength
            // 
            this.lblkblength.AutoSize = true;
            this.lblkblength.Location = new System.Drawing.Point(110, 46);
            this.lblkblength.Name = IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(604);
            this.lblkblength.Size = new System.Drawing.Size(65, 12);
            this.lblkblength.TabIndex = 11;
            this.lblkblength.Text = IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(622);
            // 
            // Main
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(470, 102);
            this.Controls.Add(this.lblkblength);
            this.Controls.Add(this.pbarFile);
            this.Controls.Add(this.lblTip);
            this.Controls.Add(this.pbarTotal);
            this.Controls.Add(this.lbl_status);
            this.Controls.Add(this.picLogo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject(IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(636))));
            this.MaximizeBox = false;
            this.Name = IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(660);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(672);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Main_FormClosing);
            this.Load += new System.EventHandler(this.Main_Load);
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.PictureBox picLogo;
        private System.Windows.Forms.Label lbl_status;
        private System.Windows.Forms.ProgressBar pbarTotal;
        private System.Windows.Forms.Label lblTip;
        private System.Windows.Forms.ProgressBar pbarFile;
        private System.Windows.Forms.Label lblkblength;
    }
}
