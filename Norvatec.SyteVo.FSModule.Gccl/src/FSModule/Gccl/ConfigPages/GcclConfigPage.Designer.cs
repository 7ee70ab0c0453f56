using Norvatec.SyteVo.FSModule.Gccl.Properties;

namespace Norvatec.SyteVo.FSModule.Gccl.ConfigPages
{
    partial class GcclConfigPage
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private FSResourceManagement.GenericLocalizer _genericLocalizer;

        private ImageResourceHelper _images;

        private System.Windows.Forms.PictureBox _pbModuleImage;

        private CCLinkSettings _ccLinkSettings;

        private System.Windows.Forms.PictureBox _pbArrorRight;

        private System.Windows.Forms.PictureBox _pbArrorLeft;

        private System.Windows.Forms.PictureBox _pbProfibusLogo;

        private System.Windows.Forms.Panel _pnl;

        private System.Windows.Forms.Panel _pnlStatus;

        private System.Windows.Forms.Label _lblStatusStationNumber;

        private System.Windows.Forms.Label _lblStatusNumberOfOccupiedStations;

        private System.Windows.Forms.Label _lblStatusTransmissionSpeed;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._genericLocalizer = new FSResourceManagement.GenericLocalizer(this.components);
            this._pbModuleImage = new System.Windows.Forms.PictureBox();
            this._pbArrorRight = new System.Windows.Forms.PictureBox();
            this._pbArrorLeft = new System.Windows.Forms.PictureBox();
            this._pbProfibusLogo = new System.Windows.Forms.PictureBox();
            this._pnl = new System.Windows.Forms.Panel();
            this._pnlStatus = new System.Windows.Forms.Panel();
            this._lblStatusNumberOfOccupiedStations = new System.Windows.Forms.Label();
            this._lblStatusTransmissionSpeed = new System.Windows.Forms.Label();
            this._lblStatusStationNumber = new System.Windows.Forms.Label();
            this._ccLinkSettings = new Norvatec.SyteVo.FSModule.Gccl.ConfigPages.CCLinkSettings();
            this._images = new Norvatec.SyteVo.FSModule.Gccl.Properties.ImageResourceHelper(this.components);
            ((System.ComponentModel.ISupportInitialize)(this._pbModuleImage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._pbArrorRight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._pbArrorLeft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._pbProfibusLogo)).BeginInit();
            this._pnl.SuspendLayout();
            this._pnlStatus.SuspendLayout();
            this.SuspendLayout();
            // 
            // _pbModuleImage
            // 
            this._pbModuleImage.Location = new System.Drawing.Point(369, 63);
            this._pbModuleImage.Name = "_pbModuleImage";
            this._pbModuleImage.Size = new System.Drawing.Size(189, 272);
            this._pbModuleImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this._pbModuleImage.TabIndex = 19;
            this._pbModuleImage.TabStop = false;
            // 
            // _pbArrorRight
            // 
            this._pbArrorRight.Location = new System.Drawing.Point(521, 63);
            this._pbArrorRight.Name = "_pbArrorRight";
            this._pbArrorRight.Size = new System.Drawing.Size(200, 87);
            this._pbArrorRight.TabIndex = 21;
            this._pbArrorRight.TabStop = false;
            // 
            // _pbArrorLeft
            // 
            this._pbArrorLeft.Location = new System.Drawing.Point(521, 303);
            this._pbArrorLeft.Name = "_pbArrorLeft";
            this._pbArrorLeft.Size = new System.Drawing.Size(200, 87);
            this._pbArrorLeft.TabIndex = 22;
            this._pbArrorLeft.TabStop = false;
            // 
            // _pbProfibusLogo
            // 
            this._pbProfibusLogo.Location = new System.Drawing.Point(723, 165);
            this._pbProfibusLogo.Name = "_pbProfibusLogo";
            this._pbProfibusLogo.Size = new System.Drawing.Size(150, 120);
            this._pbProfibusLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this._pbProfibusLogo.TabIndex = 23;
            this._pbProfibusLogo.TabStop = false;
            // 
            // _pnl
            // 
            this._pnl.AutoScroll = true;
            this._pnl.Controls.Add(this._pnlStatus);
            this._pnl.Controls.Add(this._pbProfibusLogo);
            this._pnl.Controls.Add(this._pbArrorLeft);
            this._pnl.Controls.Add(this._pbArrorRight);
            this._pnl.Controls.Add(this._ccLinkSettings);
            this._pnl.Controls.Add(this._pbModuleImage);
            this._pnl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._pnl.Location = new System.Drawing.Point(0, 0);
            this._pnl.Name = "_pnl";
            this._pnl.Size = new System.Drawing.Size(879, 423);
            this._pnl.TabIndex = 26;
            // 
            // _pnlStatus
            // 
            this._pnlStatus.Controls.Add(this._lblStatusNumberOfOccupiedStations);
            this._pnlStatus.Controls.Add(this._lblStatusTransmissionSpeed);
            this._pnlStatus.Controls.Add(this._lblStatusStationNumber);
            this._pnlStatus.Location = new System.Drawing.Point(521, 165);
            this._pnlStatus.Name = "_pnlStatus";
            this._pnlStatus.Size = new System.Drawing.Size(196, 120);
            this._pnlStatus.TabIndex = 25;
            // 
            // _lblStatusNumberOfOccupiedStations
            // 
            this._lblStatusNumberOfOccupiedStations.AutoEllipsis = true;
            this._lblStatusNumberOfOccupiedStations.Dock = System.Windows.Forms.DockStyle.Top;
            this._lblStatusNumberOfOccupiedStations.Location = new System.Drawing.Point(0, 38);
            this._lblStatusNumberOfOccupiedStations.Name = "_lblStatusNumberOfOccupiedStations";
            this._lblStatusNumberOfOccupiedStations.Size = new System.Drawing.Size(196, 37);
            this._lblStatusNumberOfOccupiedStations.TabIndex = 0;
            // 
            // _lblStatusTransmissionSpeed
            // 
            this._lblStatusTransmissionSpeed.AutoEllipsis = true;
            this._lblStatusTransmissionSpeed.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._lblStatusTransmissionSpeed.Location = new System.Drawing.Point(0, 77);
            this._lblStatusTransmissionSpeed.Name = "_lblStatusTransmissionSpeed";
            this._lblStatusTransmissionSpeed.Size = new System.Drawing.Size(196, 43);
            this._lblStatusTransmissionSpeed.TabIndex = 2;
            // 
            // _lblStatusStationNumber
            // 
            this._lblStatusStationNumber.AutoEllipsis = true;
            this._lblStatusStationNumber.Dock = System.Windows.Forms.DockStyle.Top;
            this._lblStatusStationNumber.Location = new System.Drawing.Point(0, 0);
            this._lblStatusStationNumber.Name = "_lblStatusStationNumber";
            this._lblStatusStationNumber.Size = new System.Drawing.Size(196, 38);
            this._lblStatusStationNumber.TabIndex = 1;
            // 
            // _ccLinkSettings
            // 
            this._ccLinkSettings.BackColor = System.Drawing.Color.Transparent;
            this._ccLinkSettings.Location = new System.Drawing.Point(12, 63);
            this._ccLinkSettings.Name = "_ccLinkSettings";
            this._ccLinkSettings.Size = new System.Drawing.Size(343, 137);
            this._ccLinkSettings.TabIndex = 20;
            // 
            // GcclConfigPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Ivory;
            this.Controls.Add(this._pnl);
            this.Name = "GcclConfigPage";
            this._genericLocalizer.SetProperty(this, "Text");
            this._genericLocalizer.SetResourceId(this, "cl0GatewayConfiguration");
            this.Size = new System.Drawing.Size(879, 423);
            ((System.ComponentModel.ISupportInitialize)(this._pbModuleImage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._pbArrorRight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._pbArrorLeft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._pbProfibusLogo)).EndInit();
            this._pnl.ResumeLayout(false);
            this._pnlStatus.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
