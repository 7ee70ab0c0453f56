using Norvatec.SyteVo.FSModule.Gccl.Properties;

namespace Norvatec.SyteVo.FSModule.Gccl.ConfigPages
{
    partial class CCLinkSettings
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.BindingSource _bindingSource;

        private FSResourceManagement.GenericLocalizer _genericLocalizer;

        private ImageResourceHelper _images;

        private System.Windows.Forms.RadioButton _rb1StationOccupied;

        private System.Windows.Forms.RadioButton _rb4StationOccupied;

        private System.Windows.Forms.RadioButton _rb3StationOccupied;

        private System.Windows.Forms.RadioButton _rb2StationOccupied;

        private System.Windows.Forms.Panel _pnlNumberOfOccupiedStations;

        private System.Windows.Forms.Label _lblNumberOfOccupiedStations;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._genericLocalizer = new FSResourceManagement.GenericLocalizer(this.components);
            this._rb4StationOccupied = new System.Windows.Forms.RadioButton();
            this._rb3StationOccupied = new System.Windows.Forms.RadioButton();
            this._rb2StationOccupied = new System.Windows.Forms.RadioButton();
            this._rb1StationOccupied = new System.Windows.Forms.RadioButton();
            this._lblNumberOfOccupiedStations = new System.Windows.Forms.Label();
            this._pnlNumberOfOccupiedStations = new System.Windows.Forms.Panel();
            this._bindingSource = new System.Windows.Forms.BindingSource(this.components);
            this._images = new Norvatec.SyteVo.FSModule.Gccl.Properties.ImageResourceHelper(this.components);
            this._pnlNumberOfOccupiedStations.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._bindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // _rb4StationOccupied
            // 
            this._rb4StationOccupied.AutoEllipsis = true;
            this._rb4StationOccupied.Location = new System.Drawing.Point(6, 101);
            this._rb4StationOccupied.Name = "_rb4StationOccupied";
            this._genericLocalizer.SetProperty(this._rb4StationOccupied, "Text");
            this._genericLocalizer.SetResourceId(this._rb4StationOccupied, "cl0Gccl4StationOccupied");
            this._rb4StationOccupied.Size = new System.Drawing.Size(325, 17);
            this._rb4StationOccupied.TabIndex = 0;
            this._rb4StationOccupied.Text = "cl0Gccl4StationOccupied";
            this._rb4StationOccupied.UseVisualStyleBackColor = true;
            this._rb4StationOccupied.CheckedChanged += new System.EventHandler(this.RB4StationOccupied_CheckedChanged);
            // 
            // _rb3StationOccupied
            // 
            this._rb3StationOccupied.AutoEllipsis = true;
            this._rb3StationOccupied.Location = new System.Drawing.Point(6, 79);
            this._rb3StationOccupied.Name = "_rb3StationOccupied";
            this._genericLocalizer.SetProperty(this._rb3StationOccupied, "Text");
            this._genericLocalizer.SetResourceId(this._rb3StationOccupied, "cl0Gccl3StationOccupied");
            this._rb3StationOccupied.Size = new System.Drawing.Size(325, 17);
            this._rb3StationOccupied.TabIndex = 0;
            this._rb3StationOccupied.Text = "cl0Gccl3StationOccupied";
            this._rb3StationOccupied.UseVisualStyleBackColor = true;
            this._rb3StationOccupied.CheckedChanged += new System.EventHandler(this.RB3StationOccupied_CheckedChanged);
            // 
            // _rb2StationOccupied
            // 
            this._rb2StationOccupied.AutoEllipsis = true;
            this._rb2StationOccupied.Location = new System.Drawing.Point(6, 56);
            this._rb2StationOccupied.Name = "_rb2StationOccupied";
            this._genericLocalizer.SetProperty(this._rb2StationOccupied, "Text");
            this._genericLocalizer.SetResourceId(this._rb2StationOccupied, "cl0Gccl2StationOccupied");
            this._rb2StationOccupied.Size = new System.Drawing.Size(325, 17);
            this._rb2StationOccupied.TabIndex = 0;
            this._rb2StationOccupied.Text = "cl0Gccl2StationOccupied";
            this._rb2StationOccupied.UseVisualStyleBackColor = true;
            this._rb2StationOccupied.CheckedChanged += new System.EventHandler(this.RB2StationOccupied_CheckedChanged);
            // 
            // _rb1StationOccupied
            // 
            this._rb1StationOccupied.AutoEllipsis = true;
            this._rb1StationOccupied.Checked = true;
            this._rb1StationOccupied.Location = new System.Drawing.Point(6, 33);
            this._rb1StationOccupied.Name = "_rb1StationOccupied";
            this._genericLocalizer.SetProperty(this._rb1StationOccupied, "Text");
            this._genericLocalizer.SetResourceId(this._rb1StationOccupied, "cl0Gccl1StationOccupied");
            this._rb1StationOccupied.Size = new System.Drawing.Size(325, 17);
            this._rb1StationOccupied.TabIndex = 0;
            this._rb1StationOccupied.TabStop = true;
            this._rb1StationOccupied.Text = "cl0Gccl1StationOccupied";
            this._rb1StationOccupied.UseVisualStyleBackColor = true;
            this._rb1StationOccupied.CheckedChanged += new System.EventHandler(this.RB1StationOccupied_CheckedChanged);
            // 
            // _lblNumberOfOccupiedStations
            // 
            this._lblNumberOfOccupiedStations.AutoSize = true;
            this._lblNumberOfOccupiedStations.Location = new System.Drawing.Point(6, 9);
            this._lblNumberOfOccupiedStations.Name = "_lblNumberOfOccupiedStations";
            this._genericLocalizer.SetProperty(this._lblNumberOfOccupiedStations, "Text");
            this._genericLocalizer.SetResourceId(this._lblNumberOfOccupiedStations, "cl0GcclNumberOfOccupiedStations");
            this._lblNumberOfOccupiedStations.Size = new System.Drawing.Size(175, 13);
            this._lblNumberOfOccupiedStations.TabIndex = 1;
            this._lblNumberOfOccupiedStations.Text = "cl0GcclNumberOfOccupiedStations";
            // 
            // _pnlNumberOfOccupiedStations
            // 
            this._pnlNumberOfOccupiedStations.BackColor = System.Drawing.SystemColors.Control;
            this._pnlNumberOfOccupiedStations.Controls.Add(this._lblNumberOfOccupiedStations);
            this._pnlNumberOfOccupiedStations.Controls.Add(this._rb4StationOccupied);
            this._pnlNumberOfOccupiedStations.Controls.Add(this._rb1StationOccupied);
            this._pnlNumberOfOccupiedStations.Controls.Add(this._rb3StationOccupied);
            this._pnlNumberOfOccupiedStations.Controls.Add(this._rb2StationOccupied);
            this._pnlNumberOfOccupiedStations.Dock = System.Windows.Forms.DockStyle.Fill;
            this._pnlNumberOfOccupiedStations.Location = new System.Drawing.Point(0, 0);
            this._pnlNumberOfOccupiedStations.Name = "_pnlNumberOfOccupiedStations";
            this._pnlNumberOfOccupiedStations.Size = new System.Drawing.Size(366, 136);
            this._pnlNumberOfOccupiedStations.TabIndex = 6;
            // 
            // _bindingSource
            // 
            this._bindingSource.AllowNew = true;
            this._bindingSource.DataSource = typeof(Norvatec.SyteVo.FSModule.Gccl.ConfigPages.GcclSpecificConfig);
            // 
            // CCLinkSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Ivory;
            this.Controls.Add(this._pnlNumberOfOccupiedStations);
            this.Name = "CCLinkSettings";
            this._genericLocalizer.SetProperty(this, "Text");
            this._genericLocalizer.SetResourceId(this, "cl0RoutingConfigPage");
            this.Size = new System.Drawing.Size(366, 136);
            this._pnlNumberOfOccupiedStations.ResumeLayout(false);
            this._pnlNumberOfOccupiedStations.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._bindingSource)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
