namespace Envia_Preco_Bomba
{
    partial class Tela_Principal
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Tela_Principal));
            this.statusLabel = new System.Windows.Forms.Label();
            this.txtEndereco = new System.Windows.Forms.TextBox();
            this.buttonOpenPort = new System.Windows.Forms.Button();
            this.labelTituloConferirPrecos = new System.Windows.Forms.Label();
            this.Painel_Precos = new System.Windows.Forms.Panel();
            this.labelCombustivel = new System.Windows.Forms.Label();
            this.btn_Enviar_Precos_e_Cartoes = new System.Windows.Forms.Button();
            this.serialPort = new System.IO.Ports.SerialPort(this.components);
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.tmr_ReadSerialPort = new System.Windows.Forms.Timer(this.components);
            this.metroTabControl1 = new MetroFramework.Controls.MetroTabControl();
            this.TabPainelControle = new System.Windows.Forms.TabControl();
            this.painelPrincipal = new System.Windows.Forms.TabPage();
            this.btnAjuda = new System.Windows.Forms.Button();
            this.tmrAtt = new System.Windows.Forms.Timer(this.components);
            this.Painel_Precos.SuspendLayout();
            this.TabPainelControle.SuspendLayout();
            this.painelPrincipal.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusLabel
            // 
            this.statusLabel.AutoSize = true;
            this.statusLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.statusLabel.Location = new System.Drawing.Point(461, 12);
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(84, 15);
            this.statusLabel.TabIndex = 1;
            this.statusLabel.Text = " Concentrador";
            // 
            // txtEndereco
            // 
            this.txtEndereco.Enabled = false;
            this.txtEndereco.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtEndereco.Location = new System.Drawing.Point(551, 9);
            this.txtEndereco.Name = "txtEndereco";
            this.txtEndereco.Size = new System.Drawing.Size(97, 21);
            this.txtEndereco.TabIndex = 2;
            this.txtEndereco.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // buttonOpenPort
            // 
            this.buttonOpenPort.BackColor = System.Drawing.Color.GreenYellow;
            this.buttonOpenPort.Location = new System.Drawing.Point(16, 3);
            this.buttonOpenPort.Name = "buttonOpenPort";
            this.buttonOpenPort.Size = new System.Drawing.Size(362, 34);
            this.buttonOpenPort.TabIndex = 0;
            this.buttonOpenPort.Text = "1 - Clique aqui para Conectar ao Concentrador";
            this.buttonOpenPort.UseVisualStyleBackColor = false;
            this.buttonOpenPort.Click += new System.EventHandler(this.buttonOpenPort_Click);
            // 
            // labelTituloConferirPrecos
            // 
            this.labelTituloConferirPrecos.AutoSize = true;
            this.labelTituloConferirPrecos.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTituloConferirPrecos.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.labelTituloConferirPrecos.Location = new System.Drawing.Point(3, 0);
            this.labelTituloConferirPrecos.Name = "labelTituloConferirPrecos";
            this.labelTituloConferirPrecos.Size = new System.Drawing.Size(133, 20);
            this.labelTituloConferirPrecos.TabIndex = 1;
            this.labelTituloConferirPrecos.Text = "Conferir Preços";
            // 
            // Painel_Precos
            // 
            this.Painel_Precos.AutoScroll = true;
            this.Painel_Precos.BackColor = System.Drawing.Color.White;
            this.Painel_Precos.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Painel_Precos.Controls.Add(this.labelTituloConferirPrecos);
            this.Painel_Precos.Controls.Add(this.labelCombustivel);
            this.Painel_Precos.Location = new System.Drawing.Point(6, 6);
            this.Painel_Precos.Name = "Painel_Precos";
            this.Painel_Precos.Size = new System.Drawing.Size(612, 552);
            this.Painel_Precos.TabIndex = 4;
            // 
            // labelCombustivel
            // 
            this.labelCombustivel.AutoSize = true;
            this.labelCombustivel.Location = new System.Drawing.Point(3, 29);
            this.labelCombustivel.Name = "labelCombustivel";
            this.labelCombustivel.Size = new System.Drawing.Size(183, 480);
            this.labelCombustivel.TabIndex = 1;
            this.labelCombustivel.Text = resources.GetString("labelCombustivel.Text");
            // 
            // btn_Enviar_Precos_e_Cartoes
            // 
            this.btn_Enviar_Precos_e_Cartoes.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_Enviar_Precos_e_Cartoes.Location = new System.Drawing.Point(6, 564);
            this.btn_Enviar_Precos_e_Cartoes.Name = "btn_Enviar_Precos_e_Cartoes";
            this.btn_Enviar_Precos_e_Cartoes.Size = new System.Drawing.Size(612, 48);
            this.btn_Enviar_Precos_e_Cartoes.TabIndex = 3;
            this.btn_Enviar_Precos_e_Cartoes.Text = "CLIQUE AQUI PARA ENVIAR OS PREÇOS PARA OS BICOS";
            this.btn_Enviar_Precos_e_Cartoes.UseVisualStyleBackColor = true;
            this.btn_Enviar_Precos_e_Cartoes.Click += new System.EventHandler(this.btn_Enviar_Precos_e_Cartoes_Click);
            // 
            // timer
            // 
            this.timer.Interval = 10;
            this.timer.Tick += new System.EventHandler(this.ProcuraPorta);
            // 
            // tmr_ReadSerialPort
            // 
            this.tmr_ReadSerialPort.Interval = 10;
            this.tmr_ReadSerialPort.Tick += new System.EventHandler(this.SimpleFrame_Tick);
            // 
            // metroTabControl1
            // 
            this.metroTabControl1.Location = new System.Drawing.Point(0, 0);
            this.metroTabControl1.Name = "metroTabControl1";
            this.metroTabControl1.Size = new System.Drawing.Size(200, 100);
            this.metroTabControl1.TabIndex = 0;
            this.metroTabControl1.UseSelectable = true;
            // 
            // TabPainelControle
            // 
            this.TabPainelControle.Controls.Add(this.painelPrincipal);
            this.TabPainelControle.Location = new System.Drawing.Point(16, 43);
            this.TabPainelControle.Name = "TabPainelControle";
            this.TabPainelControle.SelectedIndex = 0;
            this.TabPainelControle.Size = new System.Drawing.Size(632, 646);
            this.TabPainelControle.TabIndex = 5;
            // 
            // painelPrincipal
            // 
            this.painelPrincipal.BackColor = System.Drawing.Color.White;
            this.painelPrincipal.Controls.Add(this.Painel_Precos);
            this.painelPrincipal.Controls.Add(this.btn_Enviar_Precos_e_Cartoes);
            this.painelPrincipal.Location = new System.Drawing.Point(4, 29);
            this.painelPrincipal.Name = "painelPrincipal";
            this.painelPrincipal.Padding = new System.Windows.Forms.Padding(3);
            this.painelPrincipal.Size = new System.Drawing.Size(624, 613);
            this.painelPrincipal.TabIndex = 0;
            this.painelPrincipal.Text = "Conferência e Envio        <";
            // 
            // btnAjuda
            // 
            this.btnAjuda.Image = global::Envia_Preco_Bomba.Properties.Resources.GetDuvidaImage();
            this.btnAjuda.Location = new System.Drawing.Point(383, 3);
            this.btnAjuda.Name = "btnAjuda";
            this.btnAjuda.Size = new System.Drawing.Size(38, 34);
            this.btnAjuda.TabIndex = 6;
            this.btnAjuda.TabStop = false;
            this.btnAjuda.UseVisualStyleBackColor = true;
            this.btnAjuda.Click += new System.EventHandler(this.btnAjuda_Click);
            // 
            // tmrAtt
            // 
            this.tmrAtt.Enabled = true;
            this.tmrAtt.Interval = 600000;
            this.tmrAtt.Tick += new System.EventHandler(this.tmrAtt_Tick);
            // 
            // Tela_Principal
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.SkyBlue;
            this.ClientSize = new System.Drawing.Size(665, 701);
            this.Controls.Add(this.btnAjuda);
            this.Controls.Add(this.TabPainelControle);
            this.Controls.Add(this.buttonOpenPort);
            this.Controls.Add(this.txtEndereco);
            this.Controls.Add(this.statusLabel);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.Name = "Tela_Principal";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Envia Preço Bomba";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmPrincipal_FormClosing);
            this.Painel_Precos.ResumeLayout(false);
            this.Painel_Precos.PerformLayout();
            this.TabPainelControle.ResumeLayout(false);
            this.painelPrincipal.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label statusLabel;
        private System.Windows.Forms.TextBox txtEndereco;
        private System.Windows.Forms.Button buttonOpenPort;
        private System.Windows.Forms.Label labelTituloConferirPrecos;
        private System.Windows.Forms.Panel Painel_Precos;
        private System.Windows.Forms.Label labelCombustivel;
        private System.Windows.Forms.Button btn_Enviar_Precos_e_Cartoes;
        private System.IO.Ports.SerialPort serialPort;
        private System.Windows.Forms.Timer timer;
        private System.Windows.Forms.Timer tmr_ReadSerialPort;
        private MetroFramework.Controls.MetroTabControl metroTabControl1;
        private System.Windows.Forms.TabControl TabPainelControle;
        private System.Windows.Forms.TabPage painelPrincipal;
        private System.Windows.Forms.Button btnAjuda;
        private System.Windows.Forms.Timer tmrAtt;
    }
}
