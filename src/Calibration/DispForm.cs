/*
 * Runs a calibration dialog that samples spectra from shared memory, turns them into count rates
 * and calibration coefficients, and saves the results. Load opens the three shared-memory views,
 * finds the two source channels through the CURVE and ORIGIN tables, and starts a 500 ms timer
 * that refreshes a live display. A sample button resets the accumulators and sets IfSample.
 * timer1_Tick then sums spectra until nSecond has elapsed and stores the result in
 * Cali.Sect[SampleCount - 1]. Once all four standard steps are done (CaliDone == 15), ComputeKB2
 * derives the density coefficients. Save writes the .cali file, copies coefficients into the CURVE
 * row and raises SaveCaliData.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using ShareMem;
using System.IO;
using System.Data.OleDb;
using System.Data;
using System.Reflection;

namespace Calibration
{
	/// <summary>
	/// DispForm 的摘要说明。
	/// </summary>
	public class DispForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.TextBox textBoxM20;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox textBoxM00;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox textBoxM03;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox textBoxM02;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox textBoxM01;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox textBoxM24;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.TextBox textBoxM23;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.TextBox textBoxM22;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.TextBox textBoxM21;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox textBoxDispValue0;
		private System.Windows.Forms.Label labelDisp0;
		private System.Windows.Forms.TextBox textBoxDispValue1;
		private System.Windows.Forms.Label labelDisp1;
		private System.Windows.Forms.TextBox textBoxDispValue2;
		private System.Windows.Forms.Label labelDisp2;
		private System.Windows.Forms.TextBox textBoxDispValue3;
		private System.Windows.Forms.Label labelDisp3;
		private System.Windows.Forms.Button buttonPrint;
		private System.Windows.Forms.Button buttonInputOK;
		private System.Windows.Forms.Button buttonClose;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.ComboBox comboBoxCaliType;
		private System.Windows.Forms.Label label20;
		private System.Windows.Forms.ComboBox comboBoxRadioSN;
		private System.Windows.Forms.Label label19;
		private System.Windows.Forms.ComboBox comboBoxToolSN;
		private System.Windows.Forms.Label label18;
		private System.Windows.Forms.Button buttonSave;
		private System.Windows.Forms.Button buttonInput;
		private System.Windows.Forms.Label StatusTip;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.SplitContainer splitContainer2;
		private System.Windows.Forms.Button buttonSampleBKG;
		private System.Windows.Forms.Button buttonSamplePeak;
		private System.Windows.Forms.NumericUpDown numericInterval;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.ContextMenuStrip PrintMenu;
		private System.Windows.Forms.ToolStripMenuItem MenuItemPrintCurrent;
		private System.Windows.Forms.ToolStripMenuItem MenuItemPrintALL;
		private System.Windows.Forms.GroupBox groupBox5;
		private System.Windows.Forms.Label labelPE;
		private System.Windows.Forms.Label labelZCOR;
		private System.Windows.Forms.Label labelAL2;
		private System.Windows.Forms.Label labelAL;
		private System.Windows.Forms.Label labelMG2;
		private System.Windows.Forms.Label labelMG;
		private System.Windows.Forms.TextBox PE;
		private System.Windows.Forms.TextBox ZCOR;
		private System.Windows.Forms.TextBox ZDEN;
		private System.Windows.Forms.TextBox AL2_SHR;
		private System.Windows.Forms.TextBox AL_SHR;
		private System.Windows.Forms.TextBox MG2_SHR;
		private System.Windows.Forms.TextBox MG_SHR;
		private System.Windows.Forms.TextBox AL2_HRD2;
		private System.Windows.Forms.TextBox AL_HRD2;
		private System.Windows.Forms.TextBox MG2_HRD2;
		private System.Windows.Forms.TextBox MG_HRD2;
		private System.Windows.Forms.TextBox AL2_HRD1;
		private System.Windows.Forms.TextBox AL_HRD1;
		private System.Windows.Forms.TextBox MG2_HRD1;
		private System.Windows.Forms.TextBox MG_HRD1;
		private System.Windows.Forms.TextBox AL2_SFT2;
		private System.Windows.Forms.TextBox AL_SFT2;
		private System.Windows.Forms.TextBox MG2_SFT2;
		private System.Windows.Forms.TextBox MG_SFT2;
		private System.Windows.Forms.TextBox AL2_SOFT;
		private System.Windows.Forms.TextBox AL_SOFT;
		private System.Windows.Forms.TextBox MG2_SOFT;
		private System.Windows.Forms.TextBox MG_SOFT;
		private System.Windows.Forms.Label labelZDEN;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.TextBox AL2_SSD;
		private System.Windows.Forms.TextBox AL_SSD;
		private System.Windows.Forms.TextBox MG2_SSD;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.TextBox MG_SSD;
		private System.Windows.Forms.Label label21;
		private System.Windows.Forms.Label label26;
		private System.Windows.Forms.TextBox DispValue5;
		private System.Windows.Forms.TextBox DispValue1;
		private System.Windows.Forms.TextBox DispValue0;
		private System.Windows.Forms.Label label22;
		private System.Windows.Forms.TextBox DispValue4;
		private System.Windows.Forms.Label label23;
		private System.Windows.Forms.TextBox DispValue3;
		private System.Windows.Forms.Label label24;
		private System.Windows.Forms.TextBox DispValue2;
		private System.Windows.Forms.Label label25;
		private System.Windows.Forms.Label label27;
		private System.Windows.Forms.GroupBox groupBox6;
		private System.Windows.Forms.RadioButton radioAL2;
		private System.Windows.Forms.RadioButton radioAL;
		private System.Windows.Forms.RadioButton radioMG2;
		private System.Windows.Forms.RadioButton radioMG;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.TextBox StdPE_High;
		private System.Windows.Forms.TextBox StdPE_Low;
		private System.Windows.Forms.TextBox StdCORR_COR;
		private System.Windows.Forms.TextBox StdCORR_DEN;
		private System.Windows.Forms.TextBox StdAL_COR;
		private System.Windows.Forms.TextBox StdAL_DEN;
		private System.Windows.Forms.Label label29;
		private System.Windows.Forms.Label label30;
		private System.Windows.Forms.TextBox StdMG_COR;
		private System.Windows.Forms.TextBox StdMG_DEN;
		private System.Windows.Forms.Label label31;
		private System.Windows.Forms.Label label32;
		private System.Windows.Forms.Label label33;
		private System.Windows.Forms.Button buttonSampleZDEN;

		/// <summary>
		/// The host control object passed to the constructor; the AceCtrl wrapper built from it
		/// gives access to the CURVE and ORIGIN tables.
		/// </summary>
		private object theAceCtrlObject;

		/// <summary>
		/// AceCtrl must exist before the Load event, because DispForm_Load reads AceCtrl.DS. If the
		/// report assembly fails to load, a message box appears but the form is still built, and
		/// printing then does nothing.
		/// </summary>
		public DispForm( object theAceCtrlObject)
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();

			this.theAceCtrlObject = theAceCtrlObject;
			AceCtrl = new AceControl(theAceCtrlObject);

			LoadCaliReportAssembly();
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only managed designer components are disposed here; the shared-memory views are
			// closed in DispForm_FormClosed instead.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DispForm));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.textBoxM03 = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.textBoxM02 = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.textBoxM01 = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.textBoxM00 = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.textBoxM24 = new System.Windows.Forms.TextBox();
			this.label9 = new System.Windows.Forms.Label();
			this.textBoxM23 = new System.Windows.Forms.TextBox();
			this.label8 = new System.Windows.Forms.Label();
			this.textBoxM22 = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.textBoxM21 = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.textBoxM20 = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.textBoxDispValue0 = new System.Windows.Forms.TextBox();
			this.labelDisp0 = new System.Windows.Forms.Label();
			this.textBoxDispValue1 = new System.Windows.Forms.TextBox();
			this.labelDisp1 = new System.Windows.Forms.Label();
			this.textBoxDispValue2 = new System.Windows.Forms.TextBox();
			this.labelDisp2 = new System.Windows.Forms.Label();
			this.textBoxDispValue3 = new System.Windows.Forms.TextBox();
			this.labelDisp3 = new System.Windows.Forms.Label();
			this.buttonPrint = new System.Windows.Forms.Button();
			this.PrintMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.MenuItemPrintCurrent = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItemPrintALL = new System.Windows.Forms.ToolStripMenuItem();
			this.buttonInputOK = new System.Windows.Forms.Button();
			this.buttonClose = new System.Windows.Forms.Button();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.comboBoxCaliType = new System.Windows.Forms.ComboBox();
			this.label20 = new System.Windows.Forms.Label();
			this.comboBoxRadioSN = new System.Windows.Forms.ComboBox();
			this.label19 = new System.Windows.Forms.Label();
			this.comboBoxToolSN = new System.Windows.Forms.ComboBox();
			this.label18 = new System.Windows.Forms.Label();
			this.buttonSave = new System.Windows.Forms.Button();
			this.buttonInput = new System.Windows.Forms.Button();
			this.StatusTip = new System.Windows.Forms.Label();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.label16 = new System.Windows.Forms.Label();
			this.label17 = new System.Windows.Forms.Label();
			this.StdPE_High = new System.Windows.Forms.TextBox();
			this.StdPE_Low = new System.Windows.Forms.TextBox();
			this.StdCORR_COR = new System.Windows.Forms.TextBox();
			this.StdCORR_DEN = new System.Windows.Forms.TextBox();
			this.StdAL_COR = new System.Windows.Forms.TextBox();
			this.StdAL_DEN = new System.Windows.Forms.TextBox();
			this.label29 = new System.Windows.Forms.Label();
			this.label30 = new System.Windows.Forms.Label();
			this.StdMG_COR = new System.Windows.Forms.TextBox();
			this.StdMG_DEN = new System.Windows.Forms.TextBox();
			this.label31 = new System.Windows.Forms.Label();
			this.label32 = new System.Windows.Forms.Label();
			this.label33 = new System.Windows.Forms.Label();
			this.splitContainer2 = new System.Windows.Forms.SplitContainer();
			this.label26 = new System.Windows.Forms.Label();
			this.DispValue5 = new System.Windows.Forms.TextBox();
			this.DispValue1 = new System.Windows.Forms.TextBox();
			this.DispValue0 = new System.Windows.Forms.TextBox();
			this.label22 = new System.Windows.Forms.Label();
			this.DispValue4 = new System.Windows.Forms.TextBox();
			this.label23 = new System.Windows.Forms.Label();
			this.DispValue3 = new System.Windows.Forms.TextBox();
			this.label24 = new System.Windows.Forms.Label();
			this.DispValue2 = new System.Windows.Forms.TextBox();
			this.label25 = new System.Windows.Forms.Label();
			this.label27 = new System.Windows.Forms.Label();
			this.groupBox5 = new System.Windows.Forms.GroupBox();
			this.labelPE = new System.Windows.Forms.Label();
			this.labelZCOR = new System.Windows.Forms.Label();
			this.labelAL2 = new System.Windows.Forms.Label();
			this.labelAL = new System.Windows.Forms.Label();
			this.labelMG2 = new System.Windows.Forms.Label();
			this.labelMG = new System.Windows.Forms.Label();
			this.PE = new System.Windows.Forms.TextBox();
			this.ZCOR = new System.Windows.Forms.TextBox();
			this.ZDEN = new System.Windows.Forms.TextBox();
			this.AL2_SHR = new System.Windows.Forms.TextBox();
			this.AL_SHR = new System.Windows.Forms.TextBox();
			this.MG2_SHR = new System.Windows.Forms.TextBox();
			this.MG_SHR = new System.Windows.Forms.TextBox();
			this.AL2_HRD2 = new System.Windows.Forms.TextBox();
			this.AL_HRD2 = new System.Windows.Forms.TextBox();
			this.MG2_HRD2 = new System.Windows.Forms.TextBox();
			this.MG_HRD2 = new System.Windows.Forms.TextBox();
			this.AL2_HRD1 = new System.Windows.Forms.TextBox();
			this.AL_HRD1 = new System.Windows.Forms.TextBox();
			this.MG2_HRD1 = new System.Windows.Forms.TextBox();
			this.MG_HRD1 = new System.Windows.Forms.TextBox();
			this.AL2_SFT2 = new System.Windows.Forms.TextBox();
			this.AL_SFT2 = new System.Windows.Forms.TextBox();
			this.MG2_SFT2 = new System.Windows.Forms.TextBox();
			this.MG_SFT2 = new System.Windows.Forms.TextBox();
			this.AL2_SOFT = new System.Windows.Forms.TextBox();
			this.AL_SOFT = new System.Windows.Forms.TextBox();
			this.MG2_SOFT = new System.Windows.Forms.TextBox();
			this.MG_SOFT = new System.Windows.Forms.TextBox();
			this.labelZDEN = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.label11 = new System.Windows.Forms.Label();
			this.AL2_SSD = new System.Windows.Forms.TextBox();
			this.AL_SSD = new System.Windows.Forms.TextBox();
			this.MG2_SSD = new System.Windows.Forms.TextBox();
			this.label12 = new System.Windows.Forms.Label();
			this.label13 = new System.Windows.Forms.Label();
			this.label14 = new System.Windows.Forms.Label();
			this.MG_SSD = new System.Windows.Forms.TextBox();
			this.label21 = new System.Windows.Forms.Label();
			this.buttonSampleZDEN = new System.Windows.Forms.Button();
			this.groupBox6 = new System.Windows.Forms.GroupBox();
			this.radioAL2 = new System.Windows.Forms.RadioButton();
			this.radioAL = new System.Windows.Forms.RadioButton();
			this.radioMG2 = new System.Windows.Forms.RadioButton();
			this.radioMG = new System.Windows.Forms.RadioButton();
			this.buttonSampleBKG = new System.Windows.Forms.Button();
			this.buttonSamplePeak = new System.Windows.Forms.Button();
			this.numericInterval = new System.Windows.Forms.NumericUpDown();
			this.label15 = new System.Windows.Forms.Label();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.PrintMenu.SuspendLayout();
			this.groupBox4.SuspendLayout();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.splitContainer2.Panel1.SuspendLayout();
			this.splitContainer2.Panel2.SuspendLayout();
			this.splitContainer2.SuspendLayout();
			this.groupBox5.SuspendLayout();
			this.groupBox6.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericInterval)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.textBoxM03);
			this.groupBox1.Controls.Add(this.label5);
			this.groupBox1.Controls.Add(this.textBoxM02);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.textBoxM01);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.textBoxM00);
			this.groupBox1.Controls.Add(this.label2);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// textBoxM03
			// 
			resources.ApplyResources(this.textBoxM03, "textBoxM03");
			this.textBoxM03.Name = "textBoxM03";
			this.textBoxM03.ReadOnly = true;
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// textBoxM02
			// 
			resources.ApplyResources(this.textBoxM02, "textBoxM02");
			this.textBoxM02.Name = "textBoxM02";
			this.textBoxM02.ReadOnly = true;
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// textBoxM01
			// 
			resources.ApplyResources(this.textBoxM01, "textBoxM01");
			this.textBoxM01.Name = "textBoxM01";
			this.textBoxM01.ReadOnly = true;
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// textBoxM00
			// 
			resources.ApplyResources(this.textBoxM00, "textBoxM00");
			this.textBoxM00.Name = "textBoxM00";
			this.textBoxM00.ReadOnly = true;
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.textBoxM24);
			this.groupBox2.Controls.Add(this.label9);
			this.groupBox2.Controls.Add(this.textBoxM23);
			this.groupBox2.Controls.Add(this.label8);
			this.groupBox2.Controls.Add(this.textBoxM22);
			this.groupBox2.Controls.Add(this.label7);
			this.groupBox2.Controls.Add(this.textBoxM21);
			this.groupBox2.Controls.Add(this.label6);
			this.groupBox2.Controls.Add(this.textBoxM20);
			this.groupBox2.Controls.Add(this.label1);
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// textBoxM24
			// 
			resources.ApplyResources(this.textBoxM24, "textBoxM24");
			this.textBoxM24.Name = "textBoxM24";
			this.textBoxM24.ReadOnly = true;
			// 
			// label9
			// 
			resources.ApplyResources(this.label9, "label9");
			this.label9.Name = "label9";
			// 
			// textBoxM23
			// 
			resources.ApplyResources(this.textBoxM23, "textBoxM23");
			this.textBoxM23.Name = "textBoxM23";
			this.textBoxM23.ReadOnly = true;
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			// 
			// textBoxM22
			// 
			resources.ApplyResources(this.textBoxM22, "textBoxM22");
			this.textBoxM22.Name = "textBoxM22";
			this.textBoxM22.ReadOnly = true;
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// textBoxM21
			// 
			resources.ApplyResources(this.textBoxM21, "textBoxM21");
			this.textBoxM21.Name = "textBoxM21";
			this.textBoxM21.ReadOnly = true;
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// textBoxM20
			// 
			resources.ApplyResources(this.textBoxM20, "textBoxM20");
			this.textBoxM20.Name = "textBoxM20";
			this.textBoxM20.ReadOnly = true;
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// textBoxDispValue0
			// 
			resources.ApplyResources(this.textBoxDispValue0, "textBoxDispValue0");
			this.textBoxDispValue0.Name = "textBoxDispValue0";
			this.textBoxDispValue0.ReadOnly = true;
			// 
			// labelDisp0
			// 
			resources.ApplyResources(this.labelDisp0, "labelDisp0");
			this.labelDisp0.Name = "labelDisp0";
			// 
			// textBoxDispValue1
			// 
			resources.ApplyResources(this.textBoxDispValue1, "textBoxDispValue1");
			this.textBoxDispValue1.Name = "textBoxDispValue1";
			this.textBoxDispValue1.ReadOnly = true;
			// 
			// labelDisp1
			// 
			resources.ApplyResources(this.labelDisp1, "labelDisp1");
			this.labelDisp1.Name = "labelDisp1";
			// 
			// textBoxDispValue2
			// 
			resources.ApplyResources(this.textBoxDispValue2, "textBoxDispValue2");
			this.textBoxDispValue2.Name = "textBoxDispValue2";
			this.textBoxDispValue2.ReadOnly = true;
			// 
			// labelDisp2
			// 
			resources.ApplyResources(this.labelDisp2, "labelDisp2");
			this.labelDisp2.Name = "labelDisp2";
			// 
			// textBoxDispValue3
			// 
			resources.ApplyResources(this.textBoxDispValue3, "textBoxDispValue3");
			this.textBoxDispValue3.Name = "textBoxDispValue3";
			this.textBoxDispValue3.ReadOnly = true;
			// 
			// labelDisp3
			// 
			resources.ApplyResources(this.labelDisp3, "labelDisp3");
			this.labelDisp3.Name = "labelDisp3";
			// 
			// buttonPrint
			// 
			this.buttonPrint.ContextMenuStrip = this.PrintMenu;
			resources.ApplyResources(this.buttonPrint, "buttonPrint");
			this.buttonPrint.Name = "buttonPrint";
			this.buttonPrint.Click += new System.EventHandler(this.buttonPrint_Click);
			// 
			// PrintMenu
			// 
			this.PrintMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItemPrintCurrent,
            this.MenuItemPrintALL});
			this.PrintMenu.Name = "PrintMenu";
			resources.ApplyResources(this.PrintMenu, "PrintMenu");
			// 
			// MenuItemPrintCurrent
			// 
			this.MenuItemPrintCurrent.Name = "MenuItemPrintCurrent";
			resources.ApplyResources(this.MenuItemPrintCurrent, "MenuItemPrintCurrent");
			this.MenuItemPrintCurrent.Click += new System.EventHandler(this.MenuItemPrintCurrent_Click);
			// 
			// MenuItemPrintALL
			// 
			this.MenuItemPrintALL.Name = "MenuItemPrintALL";
			resources.ApplyResources(this.MenuItemPrintALL, "MenuItemPrintALL");
			this.MenuItemPrintALL.Click += new System.EventHandler(this.MenuItemPrintALL_Click);
			// 
			// buttonInputOK
			// 
			resources.ApplyResources(this.buttonInputOK, "buttonInputOK");
			this.buttonInputOK.Name = "buttonInputOK";
			this.buttonInputOK.Click += new System.EventHandler(this.buttonInputOK_Click);
			// 
			// buttonClose
			// 
			resources.ApplyResources(this.buttonClose, "buttonClose");
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.Add(this.comboBoxCaliType);
			this.groupBox4.Controls.Add(this.label20);
			this.groupBox4.Controls.Add(this.comboBoxRadioSN);
			this.groupBox4.Controls.Add(this.label19);
			this.groupBox4.Controls.Add(this.comboBoxToolSN);
			this.groupBox4.Controls.Add(this.label18);
			resources.ApplyResources(this.groupBox4, "groupBox4");
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.TabStop = false;
			// 
			// comboBoxCaliType
			// 
			resources.ApplyResources(this.comboBoxCaliType, "comboBoxCaliType");
			this.comboBoxCaliType.Items.AddRange(new object[] {
            resources.GetString("comboBoxCaliType.Items"),
            resources.GetString("comboBoxCaliType.Items1"),
            resources.GetString("comboBoxCaliType.Items2"),
            resources.GetString("comboBoxCaliType.Items3"),
            resources.GetString("comboBoxCaliType.Items4"),
            resources.GetString("comboBoxCaliType.Items5")});
			this.comboBoxCaliType.Name = "comboBoxCaliType";
			this.comboBoxCaliType.SelectedIndexChanged += new System.EventHandler(this.comboBoxCaliType_SelectedIndexChanged);
			// 
			// label20
			// 
			resources.ApplyResources(this.label20, "label20");
			this.label20.Name = "label20";
			// 
			// comboBoxRadioSN
			// 
			resources.ApplyResources(this.comboBoxRadioSN, "comboBoxRadioSN");
			this.comboBoxRadioSN.Name = "comboBoxRadioSN";
			this.comboBoxRadioSN.SelectedIndexChanged += new System.EventHandler(this.comboBoxSourceSN_SelectedIndexChanged);
			// 
			// label19
			// 
			resources.ApplyResources(this.label19, "label19");
			this.label19.Name = "label19";
			// 
			// comboBoxToolSN
			// 
			resources.ApplyResources(this.comboBoxToolSN, "comboBoxToolSN");
			this.comboBoxToolSN.Name = "comboBoxToolSN";
			this.comboBoxToolSN.SelectedIndexChanged += new System.EventHandler(this.comboBoxToolSN_SelectedIndexChanged);
			// 
			// label18
			// 
			resources.ApplyResources(this.label18, "label18");
			this.label18.Name = "label18";
			// 
			// buttonSave
			// 
			resources.ApplyResources(this.buttonSave, "buttonSave");
			this.buttonSave.Name = "buttonSave";
			this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
			// 
			// buttonInput
			// 
			resources.ApplyResources(this.buttonInput, "buttonInput");
			this.buttonInput.Name = "buttonInput";
			this.buttonInput.Click += new System.EventHandler(this.buttonInput_Click);
			// 
			// StatusTip
			// 
			resources.ApplyResources(this.StatusTip, "StatusTip");
			this.StatusTip.Name = "StatusTip";
			// 
			// progressBar1
			// 
			resources.ApplyResources(this.progressBar1, "progressBar1");
			this.progressBar1.Name = "progressBar1";
			// 
			// timer1
			// 
			this.timer1.Interval = 500;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// splitContainer1
			// 
			resources.ApplyResources(this.splitContainer1, "splitContainer1");
			this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.groupBox3);
			this.splitContainer1.Panel1.Controls.Add(this.buttonInputOK);
			this.splitContainer1.Panel1.Controls.Add(this.progressBar1);
			this.splitContainer1.Panel1.Controls.Add(this.buttonInput);
			this.splitContainer1.Panel1.Controls.Add(this.groupBox4);
			this.splitContainer1.Panel1.Controls.Add(this.StatusTip);
			this.splitContainer1.Panel1.Controls.Add(this.buttonClose);
			this.splitContainer1.Panel1.Controls.Add(this.buttonPrint);
			this.splitContainer1.Panel1.Controls.Add(this.buttonSave);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.label16);
			this.groupBox3.Controls.Add(this.label17);
			this.groupBox3.Controls.Add(this.StdPE_High);
			this.groupBox3.Controls.Add(this.StdPE_Low);
			this.groupBox3.Controls.Add(this.StdCORR_COR);
			this.groupBox3.Controls.Add(this.StdCORR_DEN);
			this.groupBox3.Controls.Add(this.StdAL_COR);
			this.groupBox3.Controls.Add(this.StdAL_DEN);
			this.groupBox3.Controls.Add(this.label29);
			this.groupBox3.Controls.Add(this.label30);
			this.groupBox3.Controls.Add(this.StdMG_COR);
			this.groupBox3.Controls.Add(this.StdMG_DEN);
			this.groupBox3.Controls.Add(this.label31);
			this.groupBox3.Controls.Add(this.label32);
			this.groupBox3.Controls.Add(this.label33);
			resources.ApplyResources(this.groupBox3, "groupBox3");
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.TabStop = false;
			// 
			// label16
			// 
			resources.ApplyResources(this.label16, "label16");
			this.label16.Name = "label16";
			// 
			// label17
			// 
			resources.ApplyResources(this.label17, "label17");
			this.label17.Name = "label17";
			// 
			// StdPE_High
			// 
			resources.ApplyResources(this.StdPE_High, "StdPE_High");
			this.StdPE_High.Name = "StdPE_High";
			this.StdPE_High.ReadOnly = true;
			// 
			// StdPE_Low
			// 
			resources.ApplyResources(this.StdPE_Low, "StdPE_Low");
			this.StdPE_Low.Name = "StdPE_Low";
			this.StdPE_Low.ReadOnly = true;
			// 
			// StdCORR_COR
			// 
			resources.ApplyResources(this.StdCORR_COR, "StdCORR_COR");
			this.StdCORR_COR.Name = "StdCORR_COR";
			this.StdCORR_COR.ReadOnly = true;
			// 
			// StdCORR_DEN
			// 
			resources.ApplyResources(this.StdCORR_DEN, "StdCORR_DEN");
			this.StdCORR_DEN.Name = "StdCORR_DEN";
			this.StdCORR_DEN.ReadOnly = true;
			// 
			// StdAL_COR
			// 
			resources.ApplyResources(this.StdAL_COR, "StdAL_COR");
			this.StdAL_COR.Name = "StdAL_COR";
			this.StdAL_COR.ReadOnly = true;
			// 
			// StdAL_DEN
			// 
			resources.ApplyResources(this.StdAL_DEN, "StdAL_DEN");
			this.StdAL_DEN.Name = "StdAL_DEN";
			this.StdAL_DEN.ReadOnly = true;
			// 
			// label29
			// 
			resources.ApplyResources(this.label29, "label29");
			this.label29.Name = "label29";
			// 
			// label30
			// 
			resources.ApplyResources(this.label30, "label30");
			this.label30.Name = "label30";
			// 
			// StdMG_COR
			// 
			resources.ApplyResources(this.StdMG_COR, "StdMG_COR");
			this.StdMG_COR.Name = "StdMG_COR";
			this.StdMG_COR.ReadOnly = true;
			// 
			// StdMG_DEN
			// 
			resources.ApplyResources(this.StdMG_DEN, "StdMG_DEN");
			this.StdMG_DEN.Name = "StdMG_DEN";
			this.StdMG_DEN.ReadOnly = true;
			// 
			// label31
			// 
			resources.ApplyResources(this.label31, "label31");
			this.label31.Name = "label31";
			// 
			// label32
			// 
			resources.ApplyResources(this.label32, "label32");
			this.label32.Name = "label32";
			// 
			// label33
			// 
			resources.ApplyResources(this.label33, "label33");
			this.label33.Name = "label33";
			// 
			// splitContainer2
			// 
			resources.ApplyResources(this.splitContainer2, "splitContainer2");
			this.splitContainer2.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
			this.splitContainer2.Name = "splitContainer2";
			// 
			// splitContainer2.Panel1
			// 
			this.splitContainer2.Panel1.Controls.Add(this.label26);
			this.splitContainer2.Panel1.Controls.Add(this.labelDisp3);
			this.splitContainer2.Panel1.Controls.Add(this.DispValue5);
			this.splitContainer2.Panel1.Controls.Add(this.textBoxDispValue2);
			this.splitContainer2.Panel1.Controls.Add(this.labelDisp2);
			this.splitContainer2.Panel1.Controls.Add(this.DispValue1);
			this.splitContainer2.Panel1.Controls.Add(this.textBoxDispValue1);
			this.splitContainer2.Panel1.Controls.Add(this.textBoxDispValue3);
			this.splitContainer2.Panel1.Controls.Add(this.DispValue0);
			this.splitContainer2.Panel1.Controls.Add(this.labelDisp1);
			this.splitContainer2.Panel1.Controls.Add(this.label22);
			this.splitContainer2.Panel1.Controls.Add(this.textBoxDispValue0);
			this.splitContainer2.Panel1.Controls.Add(this.DispValue4);
			this.splitContainer2.Panel1.Controls.Add(this.labelDisp0);
			this.splitContainer2.Panel1.Controls.Add(this.label23);
			this.splitContainer2.Panel1.Controls.Add(this.DispValue3);
			this.splitContainer2.Panel1.Controls.Add(this.label24);
			this.splitContainer2.Panel1.Controls.Add(this.DispValue2);
			this.splitContainer2.Panel1.Controls.Add(this.label25);
			this.splitContainer2.Panel1.Controls.Add(this.label27);
			this.splitContainer2.Panel1.Controls.Add(this.groupBox5);
			this.splitContainer2.Panel1.Controls.Add(this.groupBox1);
			this.splitContainer2.Panel1.Controls.Add(this.groupBox2);
			// 
			// splitContainer2.Panel2
			// 
			this.splitContainer2.Panel2.Controls.Add(this.buttonSampleZDEN);
			this.splitContainer2.Panel2.Controls.Add(this.groupBox6);
			this.splitContainer2.Panel2.Controls.Add(this.buttonSampleBKG);
			this.splitContainer2.Panel2.Controls.Add(this.buttonSamplePeak);
			this.splitContainer2.Panel2.Controls.Add(this.numericInterval);
			this.splitContainer2.Panel2.Controls.Add(this.label15);
			// 
			// label26
			// 
			resources.ApplyResources(this.label26, "label26");
			this.label26.Name = "label26";
			// 
			// DispValue5
			// 
			resources.ApplyResources(this.DispValue5, "DispValue5");
			this.DispValue5.Name = "DispValue5";
			this.DispValue5.ReadOnly = true;
			// 
			// DispValue1
			// 
			resources.ApplyResources(this.DispValue1, "DispValue1");
			this.DispValue1.Name = "DispValue1";
			this.DispValue1.ReadOnly = true;
			// 
			// DispValue0
			// 
			resources.ApplyResources(this.DispValue0, "DispValue0");
			this.DispValue0.Name = "DispValue0";
			this.DispValue0.ReadOnly = true;
			// 
			// label22
			// 
			resources.ApplyResources(this.label22, "label22");
			this.label22.Name = "label22";
			// 
			// DispValue4
			// 
			resources.ApplyResources(this.DispValue4, "DispValue4");
			this.DispValue4.Name = "DispValue4";
			this.DispValue4.ReadOnly = true;
			// 
			// label23
			// 
			resources.ApplyResources(this.label23, "label23");
			this.label23.Name = "label23";
			// 
			// DispValue3
			// 
			resources.ApplyResources(this.DispValue3, "DispValue3");
			this.DispValue3.Name = "DispValue3";
			this.DispValue3.ReadOnly = true;
			// 
			// label24
			// 
			resources.ApplyResources(this.label24, "label24");
			this.label24.Name = "label24";
			// 
			// DispValue2
			// 
			resources.ApplyResources(this.DispValue2, "DispValue2");
			this.DispValue2.Name = "DispValue2";
			this.DispValue2.ReadOnly = true;
			// 
			// label25
			// 
			resources.ApplyResources(this.label25, "label25");
			this.label25.Name = "label25";
			// 
			// label27
			// 
			resources.ApplyResources(this.label27, "label27");
			this.label27.Name = "label27";
			// 
			// groupBox5
			// 
			this.groupBox5.Controls.Add(this.labelPE);
			this.groupBox5.Controls.Add(this.labelZCOR);
			this.groupBox5.Controls.Add(this.labelAL2);
			this.groupBox5.Controls.Add(this.labelAL);
			this.groupBox5.Controls.Add(this.labelMG2);
			this.groupBox5.Controls.Add(this.labelMG);
			this.groupBox5.Controls.Add(this.PE);
			this.groupBox5.Controls.Add(this.ZCOR);
			this.groupBox5.Controls.Add(this.ZDEN);
			this.groupBox5.Controls.Add(this.AL2_SHR);
			this.groupBox5.Controls.Add(this.AL_SHR);
			this.groupBox5.Controls.Add(this.MG2_SHR);
			this.groupBox5.Controls.Add(this.MG_SHR);
			this.groupBox5.Controls.Add(this.AL2_HRD2);
			this.groupBox5.Controls.Add(this.AL_HRD2);
			this.groupBox5.Controls.Add(this.MG2_HRD2);
			this.groupBox5.Controls.Add(this.MG_HRD2);
			this.groupBox5.Controls.Add(this.AL2_HRD1);
			this.groupBox5.Controls.Add(this.AL_HRD1);
			this.groupBox5.Controls.Add(this.MG2_HRD1);
			this.groupBox5.Controls.Add(this.MG_HRD1);
			this.groupBox5.Controls.Add(this.AL2_SFT2);
			this.groupBox5.Controls.Add(this.AL_SFT2);
			this.groupBox5.Controls.Add(this.MG2_SFT2);
			this.groupBox5.Controls.Add(this.MG_SFT2);
			this.groupBox5.Controls.Add(this.AL2_SOFT);
			this.groupBox5.Controls.Add(this.AL_SOFT);
			this.groupBox5.Controls.Add(this.MG2_SOFT);
			this.groupBox5.Controls.Add(this.MG_SOFT);
			this.groupBox5.Controls.Add(this.labelZDEN);
			this.groupBox5.Controls.Add(this.label10);
			this.groupBox5.Controls.Add(this.label11);
			this.groupBox5.Controls.Add(this.AL2_SSD);
			this.groupBox5.Controls.Add(this.AL_SSD);
			this.groupBox5.Controls.Add(this.MG2_SSD);
			this.groupBox5.Controls.Add(this.label12);
			this.groupBox5.Controls.Add(this.label13);
			this.groupBox5.Controls.Add(this.label14);
			this.groupBox5.Controls.Add(this.MG_SSD);
			this.groupBox5.Controls.Add(this.label21);
			resources.ApplyResources(this.groupBox5, "groupBox5");
			this.groupBox5.Name = "groupBox5";
			this.groupBox5.TabStop = false;
			// 
			// labelPE
			// 
			resources.ApplyResources(this.labelPE, "labelPE");
			this.labelPE.Name = "labelPE";
			// 
			// labelZCOR
			// 
			resources.ApplyResources(this.labelZCOR, "labelZCOR");
			this.labelZCOR.Name = "labelZCOR";
			// 
			// labelAL2
			// 
			resources.ApplyResources(this.labelAL2, "labelAL2");
			this.labelAL2.Name = "labelAL2";
			// 
			// labelAL
			// 
			resources.ApplyResources(this.labelAL, "labelAL");
			this.labelAL.Name = "labelAL";
			// 
			// labelMG2
			// 
			resources.ApplyResources(this.labelMG2, "labelMG2");
			this.labelMG2.Name = "labelMG2";
			// 
			// labelMG
			// 
			resources.ApplyResources(this.labelMG, "labelMG");
			this.labelMG.Name = "labelMG";
			// 
			// PE
			// 
			resources.ApplyResources(this.PE, "PE");
			this.PE.Name = "PE";
			this.PE.ReadOnly = true;
			// 
			// ZCOR
			// 
			resources.ApplyResources(this.ZCOR, "ZCOR");
			this.ZCOR.Name = "ZCOR";
			this.ZCOR.ReadOnly = true;
			// 
			// ZDEN
			// 
			resources.ApplyResources(this.ZDEN, "ZDEN");
			this.ZDEN.Name = "ZDEN";
			this.ZDEN.ReadOnly = true;
			// 
			// AL2_SHR
			// 
			resources.ApplyResources(this.AL2_SHR, "AL2_SHR");
			this.AL2_SHR.Name = "AL2_SHR";
			this.AL2_SHR.ReadOnly = true;
			// 
			// AL_SHR
			// 
			resources.ApplyResources(this.AL_SHR, "AL_SHR");
			this.AL_SHR.Name = "AL_SHR";
			this.AL_SHR.ReadOnly = true;
			// 
			// MG2_SHR
			// 
			resources.ApplyResources(this.MG2_SHR, "MG2_SHR");
			this.MG2_SHR.Name = "MG2_SHR";
			this.MG2_SHR.ReadOnly = true;
			// 
			// MG_SHR
			// 
			resources.ApplyResources(this.MG_SHR, "MG_SHR");
			this.MG_SHR.Name = "MG_SHR";
			this.MG_SHR.ReadOnly = true;
			// 
			// AL2_HRD2
			// 
			resources.ApplyResources(this.AL2_HRD2, "AL2_HRD2");
			this.AL2_HRD2.Name = "AL2_HRD2";
			this.AL2_HRD2.ReadOnly = true;
			// 
			// AL_HRD2
			// 
			resources.ApplyResources(this.AL_HRD2, "AL_HRD2");
			this.AL_HRD2.Name = "AL_HRD2";
			this.AL_HRD2.ReadOnly = true;
			// 
			// MG2_HRD2
			// 
			resources.ApplyResources(this.MG2_HRD2, "MG2_HRD2");
			this.MG2_HRD2.Name = "MG2_HRD2";
			this.MG2_HRD2.ReadOnly = true;
			// 
			// MG_HRD2
			// 
			resources.ApplyResources(this.MG_HRD2, "MG_HRD2");
			this.MG_HRD2.Name = "MG_HRD2";
			this.MG_HRD2.ReadOnly = true;
			// 
			// AL2_HRD1
			// 
			resources.ApplyResources(this.AL2_HRD1, "AL2_HRD1");
			this.AL2_HRD1.Name = "AL2_HRD1";
			this.AL2_HRD1.ReadOnly = true;
			// 
			// AL_HRD1
			// 
			resources.ApplyResources(this.AL_HRD1, "AL_HRD1");
			this.AL_HRD1.Name = "AL_HRD1";
			this.AL_HRD1.ReadOnly = true;
			// 
			// MG2_HRD1
			// 
			resources.ApplyResources(this.MG2_HRD1, "MG2_HRD1");
			this.MG2_HRD1.Name = "MG2_HRD1";
			this.MG2_HRD1.ReadOnly = true;
			// 
			// MG_HRD1
			// 
			resources.ApplyResources(this.MG_HRD1, "MG_HRD1");
			this.MG_HRD1.Name = "MG_HRD1";
			this.MG_HRD1.ReadOnly = true;
			// 
			// AL2_SFT2
			// 
			resources.ApplyResources(this.AL2_SFT2, "AL2_SFT2");
			this.AL2_SFT2.Name = "AL2_SFT2";
			this.AL2_SFT2.ReadOnly = true;
			// 
			// AL_SFT2
			// 
			resources.ApplyResources(this.AL_SFT2, "AL_SFT2");
			this.AL_SFT2.Name = "AL_SFT2";
			this.AL_SFT2.ReadOnly = true;
			// 
			// MG2_SFT2
			// 
			resources.ApplyResources(this.MG2_SFT2, "MG2_SFT2");
			this.MG2_SFT2.Name = "MG2_SFT2";
			this.MG2_SFT2.ReadOnly = true;
			// 
			// MG_SFT2
			// 
			resources.ApplyResources(this.MG_SFT2, "MG_SFT2");
			this.MG_SFT2.Name = "MG_SFT2";
			this.MG_SFT2.ReadOnly = true;
			// 
			// AL2_SOFT
			// 
			resources.ApplyResources(this.AL2_SOFT, "AL2_SOFT");
			this.AL2_SOFT.Name = "AL2_SOFT";
			this.AL2_SOFT.ReadOnly = true;
			// 
			// AL_SOFT
			// 
			resources.ApplyResources(this.AL_SOFT, "AL_SOFT");
			this.AL_SOFT.Name = "AL_SOFT";
			this.AL_SOFT.ReadOnly = true;
			// 
			// MG2_SOFT
			// 
			resources.ApplyResources(this.MG2_SOFT, "MG2_SOFT");
			this.MG2_SOFT.Name = "MG2_SOFT";
			this.MG2_SOFT.ReadOnly = true;
			// 
			// MG_SOFT
			// 
			resources.ApplyResources(this.MG_SOFT, "MG_SOFT");
			this.MG_SOFT.Name = "MG_SOFT";
			this.MG_SOFT.ReadOnly = true;
			// 
			// labelZDEN
			// 
			resources.ApplyResources(this.labelZDEN, "labelZDEN");
			this.labelZDEN.Name = "labelZDEN";
			// 
			// label10
			// 
			resources.ApplyResources(this.label10, "label10");
			this.label10.Name = "label10";
			// 
			// label11
			// 
			resources.ApplyResources(this.label11, "label11");
			this.label11.Name = "label11";
			// 
			// AL2_SSD
			// 
			resources.ApplyResources(this.AL2_SSD, "AL2_SSD");
			this.AL2_SSD.Name = "AL2_SSD";
			this.AL2_SSD.ReadOnly = true;
			// 
			// AL_SSD
			// 
			resources.ApplyResources(this.AL_SSD, "AL_SSD");
			this.AL_SSD.Name = "AL_SSD";
			this.AL_SSD.ReadOnly = true;
			// 
			// MG2_SSD
			// 
			resources.ApplyResources(this.MG2_SSD, "MG2_SSD");
			this.MG2_SSD.Name = "MG2_SSD";
			this.MG2_SSD.ReadOnly = true;
			// 
			// label12
			// 
			resources.ApplyResources(this.label12, "label12");
			this.label12.Name = "label12";
			// 
			// label13
			// 
			resources.ApplyResources(this.label13, "label13");
			this.label13.Name = "label13";
			// 
			// label14
			// 
			resources.ApplyResources(this.label14, "label14");
			this.label14.Name = "label14";
			// 
			// MG_SSD
			// 
			resources.ApplyResources(this.MG_SSD, "MG_SSD");
			this.MG_SSD.Name = "MG_SSD";
			this.MG_SSD.ReadOnly = true;
			// 
			// label21
			// 
			resources.ApplyResources(this.label21, "label21");
			this.label21.Name = "label21";
			// 
			// buttonSampleZDEN
			// 
			resources.ApplyResources(this.buttonSampleZDEN, "buttonSampleZDEN");
			this.buttonSampleZDEN.Name = "buttonSampleZDEN";
			this.buttonSampleZDEN.UseVisualStyleBackColor = true;
			this.buttonSampleZDEN.Click += new System.EventHandler(this.buttonSampleZDEN_Click);
			// 
			// groupBox6
			// 
			this.groupBox6.Controls.Add(this.radioAL2);
			this.groupBox6.Controls.Add(this.radioAL);
			this.groupBox6.Controls.Add(this.radioMG2);
			this.groupBox6.Controls.Add(this.radioMG);
			resources.ApplyResources(this.groupBox6, "groupBox6");
			this.groupBox6.Name = "groupBox6";
			this.groupBox6.TabStop = false;
			// 
			// radioAL2
			// 
			resources.ApplyResources(this.radioAL2, "radioAL2");
			this.radioAL2.Name = "radioAL2";
			this.radioAL2.UseVisualStyleBackColor = true;
			this.radioAL2.CheckedChanged += new System.EventHandler(this.radioAL2_CheckedChanged);
			// 
			// radioAL
			// 
			resources.ApplyResources(this.radioAL, "radioAL");
			this.radioAL.Name = "radioAL";
			this.radioAL.UseVisualStyleBackColor = true;
			this.radioAL.CheckedChanged += new System.EventHandler(this.radioAL_CheckedChanged);
			// 
			// radioMG2
			// 
			resources.ApplyResources(this.radioMG2, "radioMG2");
			this.radioMG2.Name = "radioMG2";
			this.radioMG2.UseVisualStyleBackColor = true;
			this.radioMG2.CheckedChanged += new System.EventHandler(this.radioMG2_CheckedChanged);
			// 
			// radioMG
			// 
			resources.ApplyResources(this.radioMG, "radioMG");
			this.radioMG.Name = "radioMG";
			this.radioMG.UseVisualStyleBackColor = true;
			this.radioMG.CheckedChanged += new System.EventHandler(this.radioMG_CheckedChanged);
			// 
			// buttonSampleBKG
			// 
			resources.ApplyResources(this.buttonSampleBKG, "buttonSampleBKG");
			this.buttonSampleBKG.Name = "buttonSampleBKG";
			this.buttonSampleBKG.UseVisualStyleBackColor = true;
			this.buttonSampleBKG.Click += new System.EventHandler(this.buttonSampleBKG_Click);
			// 
			// buttonSamplePeak
			// 
			resources.ApplyResources(this.buttonSamplePeak, "buttonSamplePeak");
			this.buttonSamplePeak.Name = "buttonSamplePeak";
			this.buttonSamplePeak.UseVisualStyleBackColor = true;
			this.buttonSamplePeak.Click += new System.EventHandler(this.buttonSamplePeak_Click);
			// 
			// numericInterval
			// 
			resources.ApplyResources(this.numericInterval, "numericInterval");
			this.numericInterval.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.numericInterval.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            0});
			this.numericInterval.Name = "numericInterval";
			this.numericInterval.Value = new decimal(new int[] {
            180,
            0,
            0,
            0});
			this.numericInterval.ValueChanged += new System.EventHandler(this.numericInterval_ValueChanged);
			// 
			// label15
			// 
			resources.ApplyResources(this.label15, "label15");
			this.label15.Name = "label15";
			// 
			// DispForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.splitContainer1);
			this.Name = "DispForm";
			this.Load += new System.EventHandler(this.DispForm_Load);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.DispForm_FormClosed);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.PrintMenu.ResumeLayout(false);
			this.groupBox4.ResumeLayout(false);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel1.PerformLayout();
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.splitContainer2.Panel1.ResumeLayout(false);
			this.splitContainer2.Panel1.PerformLayout();
			this.splitContainer2.Panel2.ResumeLayout(false);
			this.splitContainer2.Panel2.PerformLayout();
			this.splitContainer2.ResumeLayout(false);
			this.groupBox5.ResumeLayout(false);
			this.groupBox5.PerformLayout();
			this.groupBox6.ResumeLayout(false);
			this.groupBox6.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericInterval)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		//刻度数据已经保存
		public event EventHandler SaveCaliData;

		/// <summary>
		/// OrigMem holds the ring of raw records, PosMem holds the write position and CommMem holds
		/// the buffer layout and calibration message. All three are created in Load and closed in
		/// FormClosed.
		/// </summary>
		private SharedMemoryEx OrigMem = new SharedMemoryEx();
		private SharedMemoryEx CommMem = new SharedMemoryEx();
		private SharedMemoryEx PosMem = new SharedMemoryEx();

		/// <summary>
		/// CommBuf is a managed copy read once in Load; PosBuf is re-read from PosMem on every data
		/// fetch so the write pointer is current.
		/// </summary>
		private COMM_BUF CommBuf = new COMM_BUF();
		private POS_BUF PosBuf = new POS_BUF();

		private AceControl AceCtrl = null;

		/// <summary>
		/// Row 0 is refilled from the spectrum channel on each tick; GetPeakValue and GetRawValue
		/// read this buffer.
		/// </summary>
		private ushort[,] SpmBuf = new ushort[2, 256];		//采样用的临时缓冲区
		/// <summary>
		/// Staging for Marshal.Copy: 256 16-bit values are copied as shorts, then cast to ushort in
		/// the tick.
		/// </summary>
		private IntPtr dataPtr = new IntPtr();
		private short[] data = new short[256];

		/// <summary>
		/// Selects the current step: 1 peak search, 2 background, 3 to 6 the four standards. When
		/// sampling ends, SampleCount - 1 indexes Cali.Sect.
		/// </summary>
		private int SampleCount = 0;	//采样过程序列 
		/// <summary>
		/// Taken from numericInterval (5 to 10000, default 180) when a sample button is pressed.
		/// </summary>
		private int nSecond = 0;		//持续时间长度(单位：秒)
		/// <summary>
		/// Row 0 holds the four window rates, the channel-1 value in slot 4 and the ratio in slot
		/// 5. Row 1 slot 0 receives the channel-1 value, and during peak search [i,0..1] accumulate
		/// peak positions.
		/// </summary>
		private float[,] SampleSum = new float[2,6];	//和
		/// <summary>
		/// Counts ticks while sampling; the run ends when SampleTotal * timeUnit &gt;= nSecond *
		/// 1000. For 180 s at 500 ms that is 360 ticks.
		/// </summary>
		private int SampleTotal = 0;	//次数

		private bool IfSample = false;	//是否正在采样
		/// <summary>
		/// Bit mask of finished standard steps: 1 for step 3, 2 for step 4, 4 for step 5, 8 for
		/// step 6. ComputeKB2 runs only at 15.
		/// </summary>
		private int CaliDone = 0;		//刻度过程标志

		/// <summary>
		/// A value of -1 means no buffer entry was found for that channel, and the tick then skips
		/// reading it.
		/// </summary>
		private int[] CH_OrigPtr = new int[2];	//3道快谱相应的缓冲区入口编号
		/// <summary>
		/// CurveNo[0] is the CURVE row updated on save; it stays 0 if Load found no curve.
		/// </summary>
		private int[] CurveNo = new int[2];	//标校用到的曲线编号
		private int CurveNum;

		/// <summary>
		/// Running sum of all 256 channels over one sampling run; channel 0 is later turned into
		/// elapsed seconds.
		/// </summary>
		private float[,] SpmSum = new float[2, 256];	//快谱道址数据和
		/// <summary>
		/// Positions are stored as index + 1, so a maximum found at index 22 gives 23.
		/// </summary>
		private float[,] Peak = new float[2,2];			//峰值查找值，[ , ]代表道数，2，[ ,0]代表前峰位置，[ ,1]代表后峰位置，2代表道数。

		/// <summary>
		/// Must match timer1.Interval (500) for the elapsed-time check and the progress bar step to
		/// be correct.
		/// </summary>
		private int timeUnit = 500;		//定时间间隔（ms）
		/// <summary>
		/// Channel 0 of a spectrum is multiplied by this factor to get seconds; GetRawValue and the
		/// end-of-run normalisation both rely on it.
		/// </summary>
		private float SpmTimeUnit = 0.000223f;	//快谱定时间隔（s）

		/// <summary>
		/// Holds the six sections (CAL, STD, SpmData, ZDEN, ZCOR, PE) and coefficients (Spm_K,
		/// Spm_B, ZDEN, BKG); it is filled by sampling, typing or LoadTable, and written by
		/// SaveTable.
		/// </summary>
		private CaliData Cali = new CaliData();

		private string BootDir = "D:/Ace/Cali/";
		private string CaliFilePath;
		private string CaliFileName;

		#region  For Call Export Function

		//1-生成密度刻度单女布局报表
		private string CaliDllDir = "D:/Ace/Bin/CaliDll/"; // 刻度报表动态库目录
		private string CaliReportDll = "CaliReport.dll";

		/// <summary>
		/// Stays null if LoadCaliReportAssembly fails; PrintReport checks for null before invoking
		/// it.
		/// </summary>
		private MethodInfo Method_Print_Cali_Report;  // 1-生成密度刻度单女布局报表
		private Type rTypeCaliReport;
		private object rObjExportFun;

		#endregion

		/// <summary>
		/// Runs after the constructor, so AceCtrl is already available.
		/// </summary>
		private void DispForm_Load(object sender, System.EventArgs e)
		{
			// The folder must exist before InitToolNum, because Directory.GetFiles throws on a
			// missing directory.
			CaliFilePath = BootDir + "DENSPM100KII/";
			Directory.CreateDirectory(CaliFilePath);
			// Selecting the first tool and source raises SelectedIndexChanged, so LoadCaliFile
			// already runs here, before the shared memory is opened.
			InitToolNum();

			PosMem.Create(Marshal.SizeOf(PosBuf),	"PosBuffer");
			CommMem.Create(Marshal.SizeOf(CommBuf),"CommBuffer");
			// Marshal.PtrToStructure returns a new managed object, so this CommBuf is a snapshot
			// and does not follow later changes in CommMem.
			CommBuf = (COMM_BUF)Marshal.PtrToStructure(new IntPtr(CommMem.Address), typeof(COMM_BUF));
			// Only the local copy is changed: 10000 * 664 = 6,640,000 bytes. It sets both the
			// OrigMem mapping size and the ring length used by GetOrigData.
			CommBuf.BufferRecord.OrigBufferMax = 10000*664;
			OrigMem.Create((int)CommBuf.BufferRecord.OrigBufferMax, "OrigBuffer");

			int CaliIndex = CommBuf.CalMsg.CurCaliIndex;
			CurveNum = CommBuf.CalMsg.Item[CaliIndex].CurveNum;
			// Clamping to 0..1 means the loop below runs at most once, so only CurveNo[0] and the
			// two channel entries are filled.
			if(CurveNum<0)CurveNum=0;
			if(CurveNum>1)CurveNum=1;
			// Reset to the -1 sentinel so an unresolved channel is skipped by timer1_Tick.
			for(int i=0;i<2;i++)CH_OrigPtr[i]=-1;

			string CurveLabel,OrigLabel;
			int OrigID=0;
			// Each CURVE row names its source entries in ORIG1 and ORIG2; Rows.Find looks them up
			// by the ORIGIN primary key, and ORIGININDEX gives the buffer entry number.
			for(int i=0; i<CurveNum; i++)
			{
				CurveNo[i] = CommBuf.CalMsg.Item[CaliIndex].CurveIndex[i];				//目前采用动态链接库数据连接方式。
				CurveLabel = AceCtrl.DS.Tables["CURVE"].Rows[CurveNo[i]]["ORIG1"].ToString();	//读快谱数据
				DataRow RCurve = AceCtrl.DS.Tables["ORIGIN"].Rows.Find(CurveLabel);
				if(RCurve != null)
				{
					OrigLabel = RCurve["ORIGININDEX"].ToString();
					OrigID = Convert.ToInt32(OrigLabel);
					CH_OrigPtr[0] = OrigID;
				}
				CurveLabel = AceCtrl.DS.Tables["CURVE"].Rows[CurveNo[i]]["ORIG2"].ToString();	//读快谱数据
				RCurve = AceCtrl.DS.Tables["ORIGIN"].Rows.Find(CurveLabel);
				if(RCurve != null)
				{
					OrigLabel = RCurve["ORIGININDEX"].ToString();
					OrigID = Convert.ToInt32(OrigLabel);
					CH_OrigPtr[1] = OrigID;
				}
			}

			// The timer runs for the whole life of the form to drive the live display; nothing
			// accumulates until a sample button sets IfSample.
			SampleCount = 1;		//执行峰值查找
			nSecond = (int)numericInterval.Value;
			timer1.Start();
		}

		//关闭窗口准备
		private void DispForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			// The timer stops before the views close so that no tick reads from a closed mapping.
			timer1.Stop();
			OrigMem.Close();
			CommMem.Close();
			PosMem.Close();
		}

		/*取快谱数据*/
		public System.IntPtr GetOrigData(int OrigSel)
		{
			// The offset is the start of the newest complete record in the ring. Example: WritePtr
			// 1000, record length 664, ring 6,640,000 gives (1000 - 664 + 6,640,000) % 6,640,000 =
			// 336. With WritePtr 100 the unsigned arithmetic wraps and gives 6,639,436, the record
			// just before the ring end.
			PosBuf = (POS_BUF)Marshal.PtrToStructure(new IntPtr(PosMem.Address), typeof(POS_BUF));
			uint AllRecordLength = CommBuf.BufferRecord.OrigRecordL;
			uint bl = CommBuf.BufferRecord.OrigBufferMax;
			// Guards the modulo against a zero ring length.
			if (bl == 0) bl = 1;
			uint offset = (PosBuf.WritePtr - AllRecordLength + bl) % bl;
			// RealOrigPtr gives where the selected entry sits inside one record.
			offset += CommBuf.BufferRecord.RealOrigPtr[OrigSel];
			return new System.IntPtr(OrigMem.Address + offset);
		}

		/*取镅241道采样数据,transmit通道*/
		private float GetOrigDataF(int OrigSel)
		{
			// Uses the same newest-record position as GetOrigData, but reads a single float
			// instead of returning a pointer.
			float value = 0;

			PosBuf = (POS_BUF)Marshal.PtrToStructure(new IntPtr(PosMem.Address), typeof(POS_BUF));
			uint AllRecordLength = CommBuf.BufferRecord.OrigRecordL;
			uint bl = CommBuf.BufferRecord.OrigBufferMax;
			if (bl == 0) bl = 1;
			uint offset = (PosBuf.WritePtr - AllRecordLength + bl) % bl;
			offset += CommBuf.BufferRecord.RealOrigPtr[OrigSel];
			value = (float)Marshal.PtrToStructure(new IntPtr(OrigMem.Address + offset), typeof(float));
			return value;
		}


		//添加刻度单编号及标温源编号
		private void InitToolNum()
		{
            // File names follow Tool&Source.cali and are split at the last '&': "A12&S7.cali"
            // gives "A12" and "S7". A .cali name without '&' makes Substring(0, -1) throw
            // ArgumentOutOfRangeException, and nothing here catches it.
            string[] FileArray = Directory.GetFiles(CaliFilePath);
            comboBoxToolSN.Items.Clear();
            comboBoxRadioSN.Items.Clear();

            String OneFilePath, ToolNum, RadioSN;
            foreach (string One_File_Path in FileArray)
            {
                OneFilePath = One_File_Path;
                if (Path.GetExtension(OneFilePath).ToLower() == ".cali")
                {
                    ToolNum = Path.GetFileNameWithoutExtension(OneFilePath);
                    RadioSN = ToolNum.Substring(ToolNum.LastIndexOf('&') + 1);
                    ToolNum = ToolNum.Substring(0, ToolNum.LastIndexOf('&'));
                    // Both lists grow together, one entry per file, but the two selections are
                    // independent, so a chosen tool and source pair may not have a file.
                    comboBoxToolSN.Items.Add(ToolNum);
                    comboBoxRadioSN.Items.Add(RadioSN);
                }
            }
            if (comboBoxToolSN.Items.Count>0)
            {
                // Setting SelectedIndex raises the combo handler, which calls LoadCaliFile.
                comboBoxToolSN.SelectedIndex = 0;

            }
            if (comboBoxRadioSN.Items.Count>0)
                comboBoxRadioSN.SelectedIndex=0;
		}

		/*载入刻度数据,并更新对话框*/
		private bool LoadCaliFile(CaliType cali_type, bool InputFlag)
		{
			// The file name comes from the combo texts. The cali_type argument is overwritten two
			// lines down by the type combo selection.
			string CaliFileAllName = CaliFilePath + comboBoxToolSN.Text +"&" + comboBoxRadioSN.Text + ".cali";
			// Setting SelectedIndex raises comboBoxCaliType_SelectedIndexChanged, which calls
			// LoadCaliFile again before this call continues.
			if (comboBoxCaliType.SelectedIndex < 0) comboBoxCaliType.SelectedIndex = 0;
			cali_type = (CaliType)comboBoxCaliType.SelectedIndex;
			// Check types need an existing main calibration file; otherwise the type is reset to
			// index 0, which again goes through the type handler.
			if (cali_type == CaliType.Verify || cali_type == CaliType.Before || cali_type == CaliType.After)
			{
				if (!File.Exists(CaliFileAllName))
				{
					MessageBox.Show("做刻度检查前，请先做主刻度.");
					comboBoxCaliType.SelectedIndex = 0;
					return false;
				}
			}
			// With InputFlag set, or with no file, the dialog keeps the values it already shows.
			if(!File.Exists(CaliFileAllName) || InputFlag)
			{
				return false;
			}

			// The connection is opened only around LoadTable; all boxes below are filled from Cali
			// afterwards.
			Cali.OpenConnect(CaliFileAllName);
			Cali.LoadTable(cali_type);
			Cali.CloseConnect();

			// The eight standard values come from STD[0] and STD[1] of sections 2 to 5;
			// buttonInputOK parses them back in the same order.
			StdMG_DEN.Text = Cali.Sect[2].STD[0].ToString();	//标准派密度和相关系数
			StdMG_COR.Text = Cali.Sect[2].STD[1].ToString();
			StdAL_DEN.Text = Cali.Sect[3].STD[0].ToString();	//标准铝密度和相关系数
			StdAL_COR.Text = Cali.Sect[3].STD[1].ToString();
			StdCORR_DEN.Text = Cali.Sect[4].STD[0].ToString();//标准挤压密度和相关系数
			StdCORR_COR.Text = Cali.Sect[4].STD[1].ToString();
			StdPE_Low.Text = Cali.Sect[5].STD[0].ToString();	//标准镅光电密度
			StdPE_High.Text = Cali.Sect[5].STD[1].ToString();//标准钆光电密度
			//检验层状态
			if (Cali.type == CaliType.Verify || Cali.type == CaliType.Before || Cali.type == CaliType.After) //检验层
			{
				// For check types only section 2 and its computed ZDEN, ZCOR and PE are shown; the
				// branch tests Cali.type, not the local cali_type.
				MG_SOFT.Text = Cali.Sect[2].CAL[0].ToString();	//净能量区计数率
				MG_SFT2.Text = Cali.Sect[2].CAL[1].ToString();	//软镅计数率
				MG_HRD1.Text = Cali.Sect[2].CAL[2].ToString();	//低能硬V区
				MG_HRD2.Text = Cali.Sect[2].CAL[3].ToString();	//高能硬γ+X区计数率
				MG_SSD.Text = Cali.Sect[2].CAL[4].ToString();	//总计数率
				MG_SHR.Text = Cali.Sect[2].CAL[5].ToString();	//硬化比
				ZDEN.Text = Cali.Sect[2].ZDEN.ToString();
				ZCOR.Text = Cali.Sect[2].ZCOR.ToString();
				PE.Text = Cali.Sect[2].PE.ToString();
			}
			else
			{
				// Main types fill all sections: 0 is peak positions, 1 is background, 2 to 5 are
				// the four standards.
				textBoxM00.Text = Cali.Sect[0].CAL[0].ToString();	//钆 ，光电，计数
				textBoxM01.Text = Cali.Sect[0].CAL[1].ToString();	//铝 ，光电，计数
				textBoxM02.Text = Cali.Sect[0].CAL[2].ToString();	//计数
				textBoxM03.Text = Cali.Sect[0].CAL[3].ToString();	//时间
				textBoxM20.Text = Cali.Sect[1].CAL[0].ToString();	//本底总计数
				textBoxM21.Text = Cali.Sect[1].CAL[1].ToString();	//软镅
				textBoxM22.Text = Cali.Sect[1].CAL[2].ToString();	//铝低
				textBoxM23.Text = Cali.Sect[1].CAL[3].ToString();	//时间
				textBoxM24.Text = Cali.Sect[1].CAL[4].ToString();	//硬化比本底计数

				MG_SOFT.Text = Cali.Sect[2].CAL[0].ToString();	//镅软
				MG_SFT2.Text = Cali.Sect[2].CAL[1].ToString();	//软镅
				MG_HRD1.Text = Cali.Sect[2].CAL[2].ToString();	//低能硬V
				MG_HRD2.Text = Cali.Sect[2].CAL[3].ToString();	//高能硬γ+X
				MG_SSD.Text = Cali.Sect[2].CAL[4].ToString();	//总计数
				MG_SHR.Text = Cali.Sect[2].CAL[5].ToString();	//硬化比

				MG2_SOFT.Text = Cali.Sect[3].CAL[0].ToString();	//镅加铝软
				MG2_SFT2.Text = Cali.Sect[3].CAL[1].ToString();	//软镅加铝
				MG2_HRD1.Text = Cali.Sect[3].CAL[2].ToString();	//低能硬V加铝
				MG2_HRD2.Text = Cali.Sect[3].CAL[3].ToString();	//高能硬γ+X加铝
				MG2_SSD.Text = Cali.Sect[3].CAL[4].ToString();	//总计数加铝
				MG2_SHR.Text = Cali.Sect[3].CAL[5].ToString();	//硬化比加铝

				AL_SOFT.Text = Cali.Sect[4].CAL[0].ToString();	//铝软
				AL_SFT2.Text = Cali.Sect[4].CAL[1].ToString();	//软铝
				AL_HRD1.Text = Cali.Sect[4].CAL[2].ToString();	//铝低能硬V
				AL_HRD2.Text = Cali.Sect[4].CAL[3].ToString();	//铝高能硬γ+X
				AL_SSD.Text = Cali.Sect[4].CAL[4].ToString();	//铝总计数
				AL_SHR.Text = Cali.Sect[4].CAL[5].ToString();	//铝硬化比

				AL2_SOFT.Text = Cali.Sect[5].CAL[0].ToString();	//镅加铝软
				AL2_SFT2.Text = Cali.Sect[5].CAL[1].ToString();	//软镅加铝
				AL2_HRD1.Text = Cali.Sect[5].CAL[2].ToString();	//低能硬V加铝
				AL2_HRD2.Text = Cali.Sect[5].CAL[3].ToString();	//高能硬γ+X加铝
				AL2_SSD.Text = Cali.Sect[5].CAL[4].ToString();	//总计数加铝
				AL2_SHR.Text = Cali.Sect[5].CAL[5].ToString();	//硬化比加铝
			}

			return true;
		}

		/*计算KB值,刻度运算有关，计算方法分析查看需求说明书*/
		private void ComputeKB()		//更新常规刻度系数表（A-Log Spm）
		{
			// Only sampled or typed main calibrations recompute these; other types keep the
			// coefficients already in Cali.
			if (Cali.type == CaliType.Calibrate || Cali.type == CaliType.Input)
			{
				for (int i = 0; i < 2; i++)
				{
					// This fits a line that maps the lower peak channel to 60 and the upper to
					// 660. With peaks 23 and 230: K = 600 / 207 ≈ 2.8986 and B = 60 - 23 * 2.8986
					// ≈ -6.67. The fallback K = 2.8985507 and the 23 below give that same line
					// when the two peaks are equal.
					if (!(Cali.Sect[0].CAL[i * 2 + 1] == Cali.Sect[0].CAL[i * 2]))//当激发源和散射源活度不同时//此峰值为低能区间峰值
					{
						Cali.Coef[0].Spm_K[i] = (float)(600.0 / (Cali.Sect[0].CAL[i * 2 + 1] - Cali.Sect[0].CAL[i * 2]));	
						Cali.Coef[0].Spm_B[i] = (float)(60.0 - Cali.Sect[0].CAL[i * 2] * Cali.Coef[0].Spm_K[i]);
					}
					else//否则
					{ 
						Cali.Coef[0].Spm_K[i] = (float)(2.8985507);
						Cali.Coef[0].Spm_B[i] = (float)(60.0 - 23.0 * Cali.Coef[0].Spm_K[i]);
					}
				}

				// The six background values become Coef BKG. timer1_Tick subtracts them from live
				// and final rates, and they are saved into COEF13 to COEF18.
				for (int i = 0; i < 6; i++)	//得到本底值
				{
					Cali.Coef[0].BKG[i] = Cali.Sect[1].CAL[i];
				}
			}
		}
		/*计算`计算用K,B值*/
		private void ComputeKB2()
		{
			// Main types derive the PE line and the ZDEN coefficients from the four standards.
			// Check types instead evaluate PE and density for section 2 with the stored
			// coefficients.
			if (Cali.type == CaliType.Calibrate || Cali.type == CaliType.Input)
			{
				double Denst;
				// MGAL holds the section 2 to section 4 ratio for the first five values, with a
				// tiny divisor in place of zero.
				for (int i = 0; i < 5; i++)//求得本底扣除后的值分别为SOFT SFT2 HARD1 HARD2 SSD ，扣除本底需修正本底时间差
				{
					Denst = Cali.Sect[4].CAL[i];//铝SOFT SFT2 HARD1 HARD2 SSD 扣除本底后计数
					if (Denst == 0)Denst = (float)(0.00000001);
					Cali.Sect[2].MGAL[i] = (float)(Cali.Sect[2].CAL[i] / Denst);	//将MG经过扣除本底的计数带入MG材料 动态桌面显示无计数
				}
				// A quartic in density whose reciprocal plus k gives the target for the PE line.
				// Example: density 2 gives ≈ 1.541, so the target is 1 / 1.541 + 0.1 ≈ 0.749.
				double A=(0.8876214806675353); //用曲线拟合的方式计算出硬化比系数C0~C4
				double B=(0.3003082928013773);
				double C=(0.01374205355507082);
				double D=(-0.0004109057399913915);
				double E=(0.00006174900353362930);
				double k=0.1;
				double MG,AL,MG_DEN,AL_DEN,PE_HR,PE_HR2,MG_PEa,AL_PEa;
				//根据SHR 计算铝和镅的密度
				MG_DEN=Cali.Sect[5].STD[0];
				// These two values are the ones shown in StdPE_Low and StdPE_High.
				AL_DEN=Cali.Sect[5].STD[1];
				Denst = Cali.Sect[2].CAL[3];//镅SOFT SFT2 HARD1 HARD2 SSD 扣除本底后计数
				if (Denst == 0)Denst = (float)(0.0000001);
				// PE_HR and PE_HR2 are the slot 0 to slot 3 ratios of sections 2 and 3; they are
				// the x values of the PE line.
				PE_HR = Cali.Sect[2].CAL[0] / Denst;	//求得MG的HARD/SSD+1.5%后的比值
				Denst = Cali.Sect[3].CAL[3];//镅和铝SOFT SFT2 HARD1 HARD2 SSD 扣除本底后计数
				if (Denst == 0)Denst = (float)(0.0000001);
				PE_HR2 = Cali.Sect[3].CAL[0] / Denst;	//求得MG+AL的HARD/SSD+1.5%后的比值

				MG=A+B*MG_DEN+C*MG_DEN*MG_DEN+D*MG_DEN*MG_DEN*MG_DEN+E*MG_DEN*MG_DEN*MG_DEN*MG_DEN;
				AL=A+B*AL_DEN+C*AL_DEN*AL_DEN+D*AL_DEN*AL_DEN*AL_DEN+E*AL_DEN*AL_DEN*AL_DEN*AL_DEN;
				if (MG == 0) MG = (float)(0.0000001);
				if (AL == 0) AL = (float)(0.0000001);
				MG_PEa=1/MG;
				AL_PEa=1/AL;
				MG_PEa = MG_PEa + k;//因为k系数的影响，此增加系数为了矫正；
				AL_PEa = AL_PEa + k;//因为k系数的影响，此增加系数为了矫正；
				// Equal ratios would divide by zero in the slope, so one is nudged.
				if (PE_HR == PE_HR2)PE_HR = PE_HR + (float)(0.0000001);
				// The line passes through (PE_HR, MG_PEa) and (PE_HR2, AL_PEa); ZDEN_100KII_Pe
				// later evaluates ratio * K + B with these coefficients.
				Cali.Coef[0].Spm_K[2] =(float)((MG_PEa-AL_PEa)/(PE_HR-PE_HR2));//生成系数
				Cali.Coef[0].Spm_B[2] = (float)(MG_PEa - Cali.Coef[0].Spm_K[2] * PE_HR);

            // Each of these six is replaced below by a section 2, 3 or 4 STD value, so the ZDEN
            // coefficients depend on the standard boxes.
            double v1 = 1.688 ;//实际硬化比直线上的硬化比值设置默认值//0点
            double v2 = 0.007;
            double w1 = 2.697;//镅铝层//500点
            double w2 = -0.009;
            double x1 = 2.605;//铝层//1500点
            double x2 = 0.165;
            // The same constants and formula appear in ZDEN_100KII_Den as A6, A7 and A8. The
            // counts corrected here and there must be corrected alike for the coefficients to
            // invert.
            double state4_1 = 4E-6 ;//校正公式探借结构系数10S1-S410-5
            double state4_2 = 2E-6 ;
            double state4_3 = 1.33;

            double MG_SD = Cali.Sect[2].CAL[1];
            double MG_HD1 = Cali.Sect[2].CAL[2];
            double MG_HD2 = Cali.Sect[2].CAL[3];
            Denst = Cali.Sect[2].CAL[3];
            if (Denst == 0) Denst = 0.0000001f;
            double MG_PE = Cali.Sect[2].CAL[0] / Denst;

            double AL_SD = Cali.Sect[4].CAL[1];
            double AL_HD1 = Cali.Sect[4].CAL[2];
            double AL_HD2 = Cali.Sect[4].CAL[3];
            Denst = Cali.Sect[4].CAL[3];
            if (Denst == 0) Denst = 0.0000001f;
            double AL_PE = Cali.Sect[4].CAL[0] / Denst;

            double Mix_SD = Cali.Sect[5].CAL[1];
            double Mix_HD1 = Cali.Sect[5].CAL[2];
            double Mix_HD2 = Cali.Sect[5].CAL[3];
            Denst = Cali.Sect[5].CAL[3];
            if (Denst == 0) Denst = 0.0000001f;
            double Mix_PE = Cali.Sect[5].CAL[0] / Denst;



            v1 = Cali.Sect[2].STD[0];
            v2 = Cali.Sect[2].STD[1];
            w1 = Cali.Sect[3].STD[0];
            w2 = Cali.Sect[3].STD[1];
            x1 = Cali.Sect[4].STD[0];
            x2 = Cali.Sect[4].STD[1];



            double MG_SS = Cali.Sect[2].CAL[4];
            double AL_SS = Cali.Sect[4].CAL[4];
            double Mix_SS = Cali.Sect[5].CAL[4];

            // Max is the hard-window sum (slots 2 and 3) divided by 1 - 4e-6 * (weighted counts +
            // 1500). Min is the total (slot 4) divided by 1 - 2e-6 * total.
            double MG_Max = (MG_HD1 + MG_HD2) / (1 - state4_1 * ((MG_PE * state4_3 + 1) * MG_HD2 + MG_HD1 + MG_SD + 1500));
            double MG_Min = MG_SS / (1 - state4_2 * (MG_SS));
            double AL_Max = (AL_HD1 + AL_HD2) / (1 - state4_1 * ((AL_PE * state4_3 + 1) * AL_HD2 + AL_HD1 + AL_SD + 1500));
            double AL_Min = AL_SS / (1 - state4_2 * (AL_SS));
            double Mix_Max = (Mix_HD1 + Mix_HD2) / (1 - state4_1 * ((Mix_PE * state4_3 + 1) * Mix_HD2 + Mix_HD1 + Mix_SD + 1500));
            double Mix_Min = Mix_SS / (1 - state4_2 * (Mix_SS));

            // Floors of 1 keep the logarithms below finite and non-negative.
            if (MG_Min < 1) MG_Min = 1;
            if (AL_Min < 1) AL_Min = 1;
            if (Mix_Min < 1) Mix_Min = 1;
            if (MG_Max < 1) MG_Max = 1;
            if (AL_Max < 1) AL_Max = 1;
            if (Mix_Max < 1) Mix_Max = 1;

            // The model is count = C * exp(-S * STD0 + A * STD1). Taking the log ratio of section
            // 2 against sections 4 and 3 gives e_k = -ES * h_k + EA * d_k for k = 1, 2, which
            // Cramer's rule solves for EA and then ES.
            double h1 = v1 - x1;
            double e1 = Math.Log(MG_Min / AL_Min);

            double h2 = v1 - w1;
            double e2 = Math.Log(MG_Min / Mix_Min);

            double d1 = v2 - x2;
            double d2 = v2 - w2;
            double a1 = Math.Log(MG_Max / AL_Max);
            double a2 = Math.Log(MG_Max / Mix_Max);
            Denst = h1 * d2 - h2 * d1;
            if (Denst == 0) Denst = 0.0000001f;
            double EA = (h1 * e2 - h2 * e1) / Denst;
            if (h2 == 0) h2 = 0.0000001f;
            double ES = (e2 - EA * d2) / (-h2);
            // E1 is chosen so that the model reproduces MG_Min at (v1, v2).
            double E1 = MG_Min * Math.Exp(ES * v1 - EA * v2);
            Denst = (float)(h1 * d2 - h2 * d1);
            if (Denst == 0) Denst = 0.0000001f;
            // The same solve is repeated on the hard-window values for AA, AS and A1.
            double AA = (h1 * a2 - h2 * a1) / Denst;
            double AS = (a2 - AA * d2) / (-h2);
            double A1 = MG_Max * Math.Exp(AS * v1 - AA * v2);
            double N = ES * AA - AS * EA;
            if (N == 0) N = 0.0000001f;
            double B1 = EA * Math.Log(10) / N;
            double B2 = -AA * Math.Log(10) / N;
            if (AS == 0) AS = 0.0000001;
            double K1 = -Math.Log(10) / AS;
            double K2 = (AA * Math.Log(E1) - EA * Math.Log(A1)) / N;
            double K3 = Math.Log(A1) / AS;



            // Only AS, A1, ES and E1 are stored; ZDEN_100KII_Den reads them in this order, and
            // save writes them to COEF7 to COEF12.
            Cali.Coef[0].ZDEN[0] = (float)AS;
            Cali.Coef[0].ZDEN[1] = (float)A1;
            Cali.Coef[0].ZDEN[2] = (float)ES;
            Cali.Coef[0].ZDEN[3] = (float)E1;
            Cali.Coef[0].ZDEN[4] = 0;
            Cali.Coef[0].ZDEN[5] = 0;
			}
			else //045
			{
				// Zeros become a tiny value so the ratio and logarithms downstream stay finite;
				// tmp[5] is the slot 0 to slot 3 ratio.
				float[] tmp = new float[6] ;
				for (int i = 0; i < 5; i++)
				{
					tmp[i] = Cali.Sect[2].CAL[i];
					if (tmp[i] == 0)
						tmp[i] = 0.0000001f;
				}
				tmp[5] = tmp[0] / tmp[3];

				// This branch reads Spm_K[2], Spm_B[2] and ZDEN from Cali.Coef[0] without
				// recomputing them.
				Cali.Sect[2].PE = ZDEN_100KII_Pe(Cali.Coef[0].Spm_K[2], Cali.Coef[0].Spm_B[2], tmp);
  
				Cali.Sect[2].ZDEN = ZDEN_100KII_Den(Cali.Coef[0].ZDEN, tmp);
				ZDEN.Text = Cali.Sect[2].ZDEN.ToString();
				ZCOR.Text = Cali.Sect[2].ZCOR.ToString();
				PE.Text = Cali.Sect[2].PE.ToString();
			}

		}


		/*100KII检验层光电密度计算*/
		private float ZDEN_100KII_Pe(float K, float B ,float[] ZDen_Log)
		{
			// Value = ratio * K + B, floored at 0.15, so Min = 1 / (Value - 0.1) lies in (0, 20].
			// For the density-2 standard Value ≈ 0.749, Min ≈ 1.541, and this polynomial gives ≈
			// 2.00, about inverting the quartic in ComputeKB2.
			Double PE_High = -21.44287, PE_Low = 19.554535, PE_A1 = -1.2785, PE_A2 = 0.237535, PE_A3 = -0.000667;
			Double PE_Max = -5.054182, PE_Min = 4.290858, PE_Max1 = 1.1225, PE_Min1 = 0.001015, PE_Min2 = -0.00001;

			Double Value, Max, Min;
			Double Re_Value = ZDen_Log[5];
			Value = (double)(Re_Value * K + B);
			if (Value < 0.15) Value = (Double)(0.15);	//4.2/15=0.280000
			if (Value != 0.1) Min = 1.0f / (Value - 0.1);
			else	 Min = 1.0e8f;
			if (Min < 0) Min = 0.0f;
			Min = PE_Max + PE_Min * Math.Sqrt(Min) + PE_Max1 * Min + PE_Min1 * Min * Min + PE_Min2 * Min * Min * Min;

			// A first result above 20 switches to the slot 1 to slot 3 ratio and a second
			// coefficient set; the final value is clamped to 0..100.
			if (Min <= 20) PE_High = Min;
			else
			{
				Value = ZDen_Log[1] / (ZDen_Log[3] + 0.0000001);
				if (Value < 0.15) Value = (Double)(0.15);
				if (Value != 0.1) Min = 1.0f / (Value - 0.1);
				else	 Min = 1.0e8f;
				if (Min < 0) Min = 0.0f;
				PE_High = PE_High + PE_Low * Math.Sqrt(Min) + PE_A1 * Min + PE_A2 * Min * Min + PE_A3 * Min * Min * Min;
			}

			if (PE_High < 0) PE_High = 0;
			if (PE_High > 100) PE_High = 100;
			return (float)PE_High;
		}

		/// <summary>
		/// Inverts the models fitted in ComputeKB2: Den_HL = (ln A1 - ln corrected hard sum) / AS
		/// and Den_DL = (ln E1 - ln corrected total) / ES. Its result is written to section 2 ZCOR
		/// as a side effect.
		/// </summary>
		private float ZDEN_100KII_Den(float[] ZDEN, float[] ZDen_Log)
		{
			Double[] ZDen = new Double[6];
			Double A1, A2 , A3 ,A4, A5, A6, A7, A8, A9;
			Double Den_HL, Den_DL, Den_Cor, Den_Cor1;

			ZDen[0] = ZDEN[0];
			ZDen[1] = ZDEN[1];
			ZDen[2] = ZDEN[2];
			ZDen[3] = ZDEN[3];
			ZDen[4] = ZDEN[4];
			ZDen[5] = ZDEN[5];
			// Zero slopes and non-positive prefactors are replaced so the division and logarithms
			// stay defined.
			if (ZDen[0] == 0) ZDen[0] = 0.000000999999987f;
			if (ZDen[2] == 0) ZDen[2] = 0.000000999999987f;
			if (ZDen[3] <= 0) ZDen[3] = 1.0f;
			if (ZDen[1] <= 0) ZDen[1] = 1.0f; 

			A1 = ZDen_Log[5];
			A2 = ZDen_Log[1];
			A3 = ZDen_Log[2];
			A4 = ZDen_Log[3];
			A5 = ZDen_Log[4];
			A6 = 0.0000040;
			A7 = 0.0000020;
			A8 = 1.33;
			A9 = (A3 + A4) / (1.0f - A6 * ((A1 * A8 + 1.0f) * A4 + A3 + A2 + 1500.0f));
			A5 = A5 / (1.0f - A7 * A5);
			if (A9 < 1) A9 = 1;
			Den_HL = (Math.Log(ZDen[1]) - Math.Log(A9)) / ZDen[0];

			if (A5 < 1) A5 = 1;
			Den_DL = (Math.Log(ZDen[3]) - Math.Log(A5)) / ZDen[2];

			Den_Cor = Den_HL - Den_DL;
			// The correction is weighted 0.498 when negative and 0.67 otherwise. The density is
			// clamped to 0..3 after the unclamped correction has been added; only the stored ZCOR
			// is then limited to -1..1.
			if (Den_Cor < 0) Den_Cor1 = 0.498 * Den_Cor;
			else	 Den_Cor1 = 0.67 * Den_Cor;
			Den_Cor = Den_HL + Den_Cor1;

			if (Den_Cor < 0) Den_Cor = 0;
			if (Den_Cor > 3) Den_Cor = 3;
			if (Den_Cor1 < -1) Den_Cor1 = -1;
			if (Den_Cor1 > 1) Den_Cor1 = 1;
			Cali.Sect[2].ZCOR = (float)Den_Cor1;
			return (float)Den_Cor;
		}
        
		/*主校准进行峰值查找*/
		private void GetPeakValue()
		{
			// The maximum is searched in indices 20..24 and 225..234. Starting from indices 22 and
			// 229 means a flat spectrum keeps the defaults 23 and 230, and ties keep the earlier
			// index.
			for(int i=0;i<2;i++)
			{
				Peak[i,0] = 23;	//40 KEV 系列峰
				float MAXVALUE = SpmBuf[i,22];
				for(int j=20; j<25; j++)
				{
					if(MAXVALUE < SpmBuf[i,j])
					{
						MAXVALUE = SpmBuf[i,j];
						Peak[i,0] = j+1;
					}
				}
				Peak[i,1] = 230; //661 KEV 系列峰
				MAXVALUE =SpmBuf[i,229];
				for(int j=225; j<235; j++)
				{
					if(MAXVALUE < SpmBuf[i,j]) 
					{
						MAXVALUE = SpmBuf[i,j];
						Peak[i,1] = j+1;
					}
				}
			}
		}

		/*根据改变的定标值,利用快谱数据,重新对采样的值进行计算*/
		private void GetRawValue()
		{
			// Window edges are inverted through the energy line: channel = (edge - B) / K - 1.
			// With K 2.8986 and B -6.67, edge 60 gives 22.0 and edge 100 gives 35.8. That sums
			// channels 23..35, plus channel 22 times 0.0, plus channel 36 times 0.8.
			float[] DD=new float[5]{60f, 100f, 140f, 200f, 540f};		/*本底桌面控制点的设置值*/

			float fd,ld;
			int fc,lc;
			float value;

			// Channel 0 times SpmTimeUnit gives the sampling time in seconds; a non-positive value
			// becomes 1 so the division below is defined.
			float SampleTimeUnit = SpmBuf[0, 0];
			SampleTimeUnit = (float)(SampleTimeUnit * SpmTimeUnit);
			if (SampleTimeUnit <= 0) SampleTimeUnit = (float)(1);
			for (int ixx = 0; ixx < 1; ixx++)
			{
				if (Cali.Coef[0].Spm_K[ixx] == 0) Cali.Coef[0].Spm_K[ixx] = 1;
				for (int i = 0; i < 4; i++)
				{
					fd = (DD[i] - Cali.Coef[0].Spm_B[ixx]) / Cali.Coef[0].Spm_K[ixx] - 1;
					ld = (DD[i + 1] - Cali.Coef[0].Spm_B[ixx]) / Cali.Coef[0].Spm_K[ixx] - 1;
					fc = (int)Math.Ceiling(fd);
					lc = (int)Math.Floor(ld);	/*范围计算出第一道与最后一道所包含的道数*/
					// Clamping to 1..253 keeps lc + 1 inside the 256 channels.
					if (fc < 1) fc = 1;
					if (fc > 253) fc = 253;
					if (lc < 1) lc = 1;
					if (lc > 253) lc = 253;			/*控制管参数限定范围*/

					value = 0;
					for (int j = fc + 1; j <= lc; j++) value += SpmBuf[ixx, j];		/*对道数据进行求和*/
					value += SpmBuf[ixx, fc] * (fc - fd);			/*扣除道数的尾部*/
					value += SpmBuf[ixx, lc + 1] * (ld - lc);			/*加上道数的头部*/
					SampleSum[ixx, i] = value / SampleTimeUnit;		/*进行归一化*/
				}
			}
			// Slot 4 takes the channel-1 value read in the tick.
			SampleSum[0, 4] = SampleSum[1, 0];
		}

		/*计算光电刻度系数，通过判断本底项来进行*/
		private void GetSpmValue(int spmNo)
		{
			// Uses the same windows as GetRawValue, but over a stored spectrum that is already per
			// second, so nothing is divided by time.
			float[] DD =new float[5]{60f, 100f, 140f, 200f, 540f};		/*本底桌面控制点的设置值*/

			float fd,ld;
			int fc,lc;
			float value;

			for (int ixx = 0; ixx < 1; ixx++)
			{
				if (Cali.Coef[0].Spm_K[ixx] == 0) Cali.Coef[0].Spm_K[ixx] = 1;
				for (int i = 0; i < 4; i++)
				{
					fd = (DD[i] - Cali.Coef[0].Spm_B[ixx]) / Cali.Coef[0].Spm_K[ixx] - 1;
					ld = (DD[i + 1] - Cali.Coef[0].Spm_B[ixx]) / Cali.Coef[0].Spm_K[ixx] - 1;
					fc = (int)Math.Ceiling(fd);
					lc = (int)Math.Floor(ld);	/*范围计算出第一道与最后一道所包含的道数*/
					if (fc < 1) fc = 1;
					if (fc > 253) fc = 253;
					if (lc < 1) lc = 1;
					if (lc > 253) lc = 253;			/*控制管参数限定范围*/
					value = 0;
					for (int j = fc + 1; j <= lc; j++) value += Cali.Sect[spmNo].SpmData[ixx, j];		/*对道数据进行求和*/
					value += Cali.Sect[spmNo].SpmData[ixx, fc] * (fc - fd);			/*扣除道数的尾部*/
					value += Cali.Sect[spmNo].SpmData[ixx, lc + 1] * (ld - lc);			/*加上道数的头部*/
					SampleSum[ixx, i] = value;		/*存入采样缓存区*/
				}
			}
			SampleSum[0, 4] = SampleSum[1, 0];
		}

		/// <summary>
		/// Each tick reads the channels, updates the live display, accumulates when IfSample is
		/// set, and finalises the step once enough ticks have passed.
		/// </summary>
		private void timer1_Tick(object sender, System.EventArgs e)
		{
			int i,j;

			if(CH_OrigPtr[0]>=0)
			{
				dataPtr = GetOrigData(CH_OrigPtr[0]);
				Marshal.Copy(dataPtr, data, 0, 256);			//快谱采样
				// The short-to-ushort cast restores 16-bit values above 32767 that were copied as
				// negative shorts.
				for(j=0; j<256; j++) SpmBuf[0,j] = (ushort)data[j];
			}
			if(CH_OrigPtr[1]>=0)
			{
				SampleSum[1, 0] = GetOrigDataF(CH_OrigPtr[1]);	//SFT的采样
			}

			// Step 1 shows live peak positions; every other step shows live window rates from the
			// current spectrum.
			if(SampleCount==1)
			{
				GetPeakValue();
				textBoxDispValue0.Text = Peak[0, 0].ToString();
				textBoxDispValue1.Text = Peak[0, 1].ToString();
				textBoxDispValue2.Text = Peak[1, 0].ToString();
				textBoxDispValue3.Text = Peak[1, 1].ToString();
			}
			else
			{
				GetRawValue();		//更新采样数据
				// Background is subtracted only for standard steps, so a running background run
				// shows raw rates.
				if(SampleCount>2)	//本地扣除误差2009.10.13
				{
					for(i=0;i<5;i++)
					{
                        SampleSum[0, i] = SampleSum[0, i] - (float)Cali.Coef[0].BKG[i];
					}
					if(SampleSum[0,3]==0)SampleSum[0,3]=1;
					SampleSum[0,5] = SampleSum[0,0]/SampleSum[0,3];
				}
				//将采样数据更新到动态标校界面采样窗口中采样数据
				DispValue0.Text = SampleSum[0,0].ToString();
				DispValue1.Text = SampleSum[0,1].ToString();
				DispValue2.Text = SampleSum[0,2].ToString();
				DispValue3.Text = SampleSum[0,3].ToString();
				DispValue4.Text = SampleSum[0,4].ToString();
				DispValue5.Text = SampleSum[0,5].ToString();
			}

			if(IfSample)//如果是采样状态
			{
				for(i=0;i<2;i++)
					for(j=0;j<256;j++)
					{
						// Channel 0 is summed too; at the end it becomes the total elapsed time.
						SpmSum[i,j] = SpmSum[i,j] + SpmBuf[i,j];	//对快谱道址进行求和
					}
				if(SampleCount==1)
				{
					for(i=0;i<2;i++)
						for(j=0;j<2;j++)
						{
						// Peak positions are summed each tick so case 1 can average them over
						// SampleTotal.
						SampleSum[i,j]=SampleSum[i,j]+Peak[i,j];//对峰值查找峰值求和
						}
				}

				SampleTotal ++;
				// Step equals timeUnit and Maximum equals nSecond * 1000, so the bar fills as the
				// run ends.
				progressBar1.PerformStep();
			}

			// With SampleTotal at 0 this never passes, because nSecond is at least 5, so idle
			// ticks do not finalise anything.
			if(SampleTotal*timeUnit >= nSecond*1000)//如果采样时间已到
			{
				IfSample = false;
				progressBar1.Value = 0;

				// Maps steps to sections: 1 to peak (0), 2 to background (1), 3..6 to standards
				// 2..5.
				int TypeNo = SampleCount-1;
				if(TypeNo>=0 && TypeNo<6)
				{
					for(i=0;i<2;i++)
					{
						// Summed channel 0 times SpmTimeUnit gives seconds. For example, 806,000 *
						// 0.000223 ≈ 179.7 s, and each other channel is divided by it to get a
						// per-second rate.
						Cali.Sect[TypeNo].SpmData[i,0] = (float)(SpmSum[i,0] * SpmTimeUnit);//求得每次采样时间
						if(Cali.Sect[TypeNo].SpmData[i,0]<=0)Cali.Sect[TypeNo].SpmData[i,0]=1;
						//归一化，求得每秒剂量
						for(j=1; j<256; j++) Cali.Sect[TypeNo].SpmData[i,j] = SpmSum[i,j] / Cali.Sect[TypeNo].SpmData[i,0];
					}

					// The final rates come from the averaged spectrum rather than the last tick,
					// and background is subtracted. Slot 5 is slot 0 over slot 3, with slot 3
					// forced to 1 when zero.
					if(SampleCount>2)//非峰值检查
					{
						//求  净计数率存为采样平均值
						GetSpmValue(TypeNo);
						for(i=0;i<5;i++)
						{
							Cali.Sect[TypeNo].CAL[i] = SampleSum[0,i] - Cali.Coef[0].BKG[i];
						}
						if(Cali.Sect[TypeNo].CAL[3]==0)Cali.Sect[TypeNo].CAL[3]=1;
						Cali.Sect[TypeNo].CAL[5] = Cali.Sect[TypeNo].CAL[0]/Cali.Sect[TypeNo].CAL[3];
					}
				}


				switch(SampleCount)
				{
					case 1://主要用于峰值查找，刻度时间校正，高压刻度点设置
					for(i=0; i<2; i++)
						for(j=0; j<2; j++)
						{
							// Indices 0 and 1 take channel 0's averaged peaks, and indices 2 and 3
							// are then overwritten with the same pair, so both rows in ComputeKB
							// get the same line.
							Cali.Sect[0].CAL[i*2+j] = SampleSum[i,j]/SampleTotal;	//采样平均
						}
						Cali.Sect[0].CAL[2] = Cali.Sect[0].CAL[0];//低能本底
						Cali.Sect[0].CAL[3] = Cali.Sect[0].CAL[1];//高能能本底
						textBoxM00.Text = Cali.Sect[0].CAL[0].ToString();
						textBoxM01.Text = Cali.Sect[0].CAL[1].ToString();
						textBoxM02.Text = Cali.Sect[0].CAL[2].ToString();
						textBoxM03.Text = Cali.Sect[0].CAL[3].ToString();
						ComputeKB();	//计算常规刻度系数K，B
						// Moving to step 2 makes later ticks show window rates with the new energy
						// line.
						SampleCount = 2;
					break;
					case 2://采集本底
						// Slot 5 of the background is left at the 0 set when the run started,
						// because only standard steps compute the ratio.
						GetSpmValue(1);
						for(j=0; j<6; j++)
						{
							Cali.Sect[1].CAL[j] = SampleSum[0,j];
							Cali.Coef[0].BKG[j] = SampleSum[0,j];
						}
						textBoxM20.Text = Cali.Sect[1].CAL[0].ToString();
						textBoxM21.Text = Cali.Sect[1].CAL[1].ToString();
						textBoxM22.Text = Cali.Sect[1].CAL[2].ToString();
						textBoxM23.Text = Cali.Sect[1].CAL[3].ToString();
						textBoxM24.Text = Cali.Sect[1].CAL[4].ToString();
					break;
					case 3:
						MG_SOFT.Text = Cali.Sect[2].CAL[0].ToString();
						MG_SFT2.Text = Cali.Sect[2].CAL[1].ToString();
						MG_HRD1.Text = Cali.Sect[2].CAL[2].ToString();
						MG_HRD2.Text = Cali.Sect[2].CAL[3].ToString();
						MG_SSD.Text = Cali.Sect[2].CAL[4].ToString();
						MG_SHR.Text = Cali.Sect[2].CAL[5].ToString();
						CaliDone |= 1;
						StatusTip.Text = "MG 采样完成";
					break;
					case 4:
						MG2_SOFT.Text = Cali.Sect[3].CAL[0].ToString();
						MG2_SFT2.Text = Cali.Sect[3].CAL[1].ToString();
						MG2_HRD1.Text = Cali.Sect[3].CAL[2].ToString();
						MG2_HRD2.Text = Cali.Sect[3].CAL[3].ToString();
						MG2_SSD.Text = Cali.Sect[3].CAL[4].ToString();
						MG2_SHR.Text = Cali.Sect[3].CAL[5].ToString();
						CaliDone |= 2;
						StatusTip.Text = "MG+SST 采样完成";
					break;
					case 5:
						AL_SOFT.Text = Cali.Sect[4].CAL[0].ToString();
						AL_SFT2.Text = Cali.Sect[4].CAL[1].ToString();
						AL_HRD1.Text = Cali.Sect[4].CAL[2].ToString();
						AL_HRD2.Text = Cali.Sect[4].CAL[3].ToString();
						AL_SSD.Text = Cali.Sect[4].CAL[4].ToString();
						AL_SHR.Text = Cali.Sect[4].CAL[5].ToString();
						CaliDone |= 4;
						StatusTip.Text = "AL 采样完成";
					break;
					case 6:
						AL2_SOFT.Text = Cali.Sect[5].CAL[0].ToString();
						AL2_SFT2.Text = Cali.Sect[5].CAL[1].ToString();
						AL2_HRD1.Text = Cali.Sect[5].CAL[2].ToString();
						AL2_HRD2.Text = Cali.Sect[5].CAL[3].ToString();
						AL2_SSD.Text = Cali.Sect[5].CAL[4].ToString();
						AL2_SHR.Text =Cali.Sect[5].CAL[5].ToString();
						CaliDone |= 8;
						StatusTip.Text = "AL+MG 采样完成";
					break;
				}
				// Check types use a single measurement, so any finished step leads straight to
				// ComputeKB2's check branch.
				if(Cali.type == CaliType.Verify || Cali.type == CaliType.Before || Cali.type == CaliType.After)
				{
					CaliDone = 15;
				}
				//采样完成计算刻度系数K、B
				if (CaliDone == 15)
				{
					ComputeKB2();
					StatusTip.Text = "采样完成.";
				}
				// Sample buttons and radios come back, but the tool, source and type combos stay
				// disabled until Input is pressed.
				buttonSampleBKG.Enabled = true;
				buttonSamplePeak.Enabled = true;
				buttonSampleZDEN.Enabled = true;
				radioMG.Enabled = true;
				radioMG2.Enabled = true;
				radioAL.Enabled = true;
				radioAL2.Enabled = true;
				SampleTotal = 0;
			}
		}

		private void buttonClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		//根据时间计算采样次数SampleTotal
		private void buttonSamplePeak_Click(object sender, System.EventArgs e)
		{				//样品铝校验 采样
			// Starts the peak step: SampleCount 1. The accumulators are cleared so sums from a
			// previous run do not carry over.
			nSecond = (int)numericInterval.Value;
			progressBar1.Maximum = nSecond * 1000;//采样时间
			progressBar1.Minimum = 0;
			progressBar1.Step = timeUnit;
			progressBar1.Value = 0;

			IfSample = true;
			SampleCount = 1;
			StatusTip.Text = "正在进行采样......";

			for(int i=0;i<2;i++)
			{
				for(int j=0;j<6;j++)
				{
					SampleSum[i,j] = 0;
				}
				for(int j=0;j<256;j++)
				{
					SpmSum[i,j] = 0;
				}
			}

			SampleTotal = 0;
			buttonSampleBKG.Enabled = false;
			buttonSamplePeak.Enabled = false;
			buttonSampleZDEN.Enabled = false;
			comboBoxToolSN.Enabled = false;
			comboBoxRadioSN.Enabled = false;
			comboBoxCaliType.Enabled = false;
		}
		//本底用于采集本底采样条件的获取设置
		private void buttonSampleBKG_Click(object sender, System.EventArgs e)
		{
			// Starts the background step: SampleCount 2. Rates measured here become Coef BKG when
			// the run ends.
			nSecond = (int)numericInterval.Value;
			progressBar1.Maximum = nSecond * 1000;
			progressBar1.Minimum = 0;
			progressBar1.Step = timeUnit;
			progressBar1.Value = 0;

			IfSample = true;
			SampleCount = 2;
			StatusTip.Text = "正在进行采样......";

			for(int i=0;i<2;i++)
			{
				for(int j=0;j<6;j++)
				{
					SampleSum[i,j] = 0;
				}
				for(int j=0;j<256;j++)
				{
					SpmSum[i,j] = 0;
				}
			}

			SampleTotal = 0;
			buttonSampleBKG.Enabled = false;
			buttonSamplePeak.Enabled = false;
			buttonSampleZDEN.Enabled = false;
			comboBoxToolSN.Enabled = false;
			comboBoxRadioSN.Enabled = false;
			comboBoxCaliType.Enabled = false;
		}

		/// <summary>
		/// Keeps the SampleCount chosen by the radios or the type combo (3 to 6). The radios are
		/// disabled so the target section cannot change mid-run.
		/// </summary>
		private void buttonSampleZDEN_Click(object sender, System.EventArgs e)
		{
			nSecond = (int)numericInterval.Value;
			progressBar1.Maximum = nSecond * 1000;
			progressBar1.Minimum = 0;
			progressBar1.Step = timeUnit;
			progressBar1.Value = 0;

			IfSample = true;
			StatusTip.Text = "正在进行采样......";

			for(int i=0;i<2;i++)
			{
				for(int j=0;j<6;j++)
				{
					SampleSum[i,j] = 0;
				}
				for(int j=0;j<256;j++)
				{
					SpmSum[i,j] = 0;
				}
			}

			SampleTotal = 0;
			buttonSampleBKG.Enabled = false;
			buttonSamplePeak.Enabled = false;
			buttonSampleZDEN.Enabled = false;
			comboBoxToolSN.Enabled = false;
			comboBoxRadioSN.Enabled = false;
			comboBoxCaliType.Enabled = false;
			radioMG.Enabled = false;
			radioMG2.Enabled = false;
			radioAL.Enabled = false;
			radioAL2.Enabled = false;
		}

		/// <summary>
		/// Stops the timer, which halts live display and any run, and unlocks the combos and
		/// standard boxes. Measured-value boxes unlock only for the Input type.
		/// </summary>
		private void buttonInput_Click(object sender, System.EventArgs e)
		{
			timer1.Stop();
			comboBoxToolSN.Enabled = true;
			comboBoxRadioSN.Enabled = true;
			comboBoxCaliType.Enabled = true;
			buttonSampleBKG.Enabled = false;
			buttonSamplePeak.Enabled = false;
			buttonSampleZDEN.Enabled = false;
			buttonInput.Visible = false;
			buttonInputOK.Visible = true;

			StdMG_DEN.ReadOnly = false;		//标准派密度和相关系数
			StdMG_COR.ReadOnly = false;
			StdAL_DEN.ReadOnly = false;		//标准铝密度和相关系数
			StdAL_COR.ReadOnly = false;
			StdCORR_DEN.ReadOnly = false;		//标准挤压密度和相关系数
			StdCORR_COR.ReadOnly = false;
			StdPE_Low.ReadOnly = false;		//标准镅光电密度
			StdPE_High.ReadOnly = false;	//标准钆光电密度

			if(Cali.type == CaliType.Input)
			{
				textBoxM00.ReadOnly = false;
				textBoxM01.ReadOnly = false;
				textBoxM02.ReadOnly = false;
				textBoxM03.ReadOnly = false;
				textBoxM20.ReadOnly = false;
				textBoxM21.ReadOnly = false;
				textBoxM22.ReadOnly = false;
				textBoxM23.ReadOnly = false;
				textBoxM24.ReadOnly = false;
				MG_SSD.ReadOnly = false;	//镅
				MG_SOFT.ReadOnly = false;
				MG_SFT2.ReadOnly = false;
				MG_HRD1.ReadOnly = false;
				MG_HRD2.ReadOnly = false;
				MG_SHR.ReadOnly = false;
				MG2_SSD.ReadOnly = false;	//镅加铝
				MG2_SOFT.ReadOnly = false;
				MG2_SFT2.ReadOnly = false;
				MG2_HRD1.ReadOnly = false;
				MG2_HRD2.ReadOnly = false;
				MG2_SHR.ReadOnly = false;
				AL_SSD.ReadOnly = false;	//铝
				AL_SOFT.ReadOnly = false;
				AL_SFT2.ReadOnly = false;
				AL_HRD1.ReadOnly = false;
				AL_HRD2.ReadOnly = false;
				AL_SHR.ReadOnly = false;
				AL2_SSD.ReadOnly = false;	//铝加镅
				AL2_SOFT.ReadOnly = false;
				AL2_SFT2.ReadOnly = false;
				AL2_HRD1.ReadOnly = false;
				AL2_HRD2.ReadOnly = false;
				AL2_SHR.ReadOnly = false;
			}

			IfSample = false;
			progressBar1.Value = 0;
		}

		/// <summary>
		/// Parses the standard boxes back into STD of sections 2 to 5 and returns the dialog to
		/// sampling mode. For Input it also rebuilds all coefficients from the typed values.
		/// </summary>
		private void buttonInputOK_Click(object sender, System.EventArgs e)
		{
			if(comboBoxCaliType.SelectedIndex<0) comboBoxCaliType.SelectedIndex = 0;
			Cali.type = (CaliType)comboBoxCaliType.SelectedIndex;
			StdMG_DEN.ReadOnly = true;		///标准派密度和相关系数
			StdMG_COR.ReadOnly = true;
			StdAL_DEN.ReadOnly = true;		//标准铝密度和相关系数
			StdAL_COR.ReadOnly = true;
			StdCORR_DEN.ReadOnly = true;		//标准挤压密度和相关系数
			StdCORR_COR.ReadOnly = true;
			StdPE_Low.ReadOnly = true;		//标准镅光电密度
			StdPE_High.ReadOnly = true;		//标准钆光电密度
			// Empty or non-numeric text throws FormatException; the dialog then goes back to input
			// as the Input button leaves it, so the values can be typed again.
			try
			{
				Cali.Sect[2].STD[0] = float.Parse(StdMG_DEN.Text);
				Cali.Sect[2].STD[1] = float.Parse(StdMG_COR.Text);
				Cali.Sect[3].STD[0] = float.Parse(StdAL_DEN.Text);
				Cali.Sect[3].STD[1] = float.Parse(StdAL_COR.Text);
				Cali.Sect[4].STD[0] = float.Parse(StdCORR_DEN.Text);
				Cali.Sect[4].STD[1] = float.Parse(StdCORR_COR.Text);
				Cali.Sect[5].STD[0] = float.Parse(StdPE_Low.Text);
				Cali.Sect[5].STD[1] = float.Parse(StdPE_High.Text);

				comboBoxToolSN.Enabled = false;
				comboBoxRadioSN.Enabled = false;
				comboBoxCaliType.Enabled = false;
				buttonSampleBKG.Enabled = true;
				buttonSamplePeak.Enabled = true;
				buttonSampleZDEN.Enabled = true;
				buttonInputOK.Visible = false;
				buttonInput.Visible = true;

				SampleTotal = 0;
				CaliDone = 0;
				// Typed values must follow the section layout that LoadCaliFile displays; a zero
				// background slot 3 becomes 0.00001 before the ratio is computed.
				if(Cali.type == CaliType.Input)
				{
					Cali.Sect[0].CAL[0] = Convert.ToSingle(textBoxM00.Text);
					Cali.Sect[0].CAL[1] = Convert.ToSingle(textBoxM01.Text);
					Cali.Sect[0].CAL[2] = Convert.ToSingle(textBoxM02.Text);
					Cali.Sect[0].CAL[3] = Convert.ToSingle(textBoxM03.Text);
					Cali.Sect[1].CAL[0] = Convert.ToSingle(textBoxM20.Text);
					Cali.Sect[1].CAL[1] = Convert.ToSingle(textBoxM21.Text);
					Cali.Sect[1].CAL[2] = Convert.ToSingle(textBoxM22.Text);
					Cali.Sect[1].CAL[3] = Convert.ToSingle(textBoxM23.Text);
					Cali.Sect[1].CAL[4] = Convert.ToSingle(textBoxM24.Text);
					if (Cali.Sect[1].CAL[3] == 0f)Cali.Sect[1].CAL[3] = 0.00001f;
					Cali.Sect[1].CAL[5] = Cali.Sect[1].CAL[0] / Cali.Sect[1].CAL[3];
					Cali.Sect[2].CAL[0] = Convert.ToSingle(MG_SOFT.Text);
					Cali.Sect[2].CAL[1] = Convert.ToSingle(MG_SFT2.Text);
					Cali.Sect[2].CAL[2] = Convert.ToSingle(MG_HRD1.Text);
					Cali.Sect[2].CAL[3] = Convert.ToSingle(MG_HRD2.Text);
					Cali.Sect[2].CAL[4] = Convert.ToSingle(MG_SSD.Text);
					Cali.Sect[2].CAL[5] = Convert.ToSingle(MG_SHR.Text);
					Cali.Sect[3].CAL[0] = Convert.ToSingle(MG2_SOFT.Text);
					Cali.Sect[3].CAL[1] = Convert.ToSingle(MG2_SFT2.Text);
					Cali.Sect[3].CAL[2] = Convert.ToSingle(MG2_HRD1.Text);
					Cali.Sect[3].CAL[3] = Convert.ToSingle(MG2_HRD2.Text);
					Cali.Sect[3].CAL[4] = Convert.ToSingle(MG2_SSD.Text);
					Cali.Sect[3].CAL[5] = Convert.ToSingle(MG2_SHR.Text);
					Cali.Sect[4].CAL[0] = Convert.ToSingle(AL_SOFT.Text);
					Cali.Sect[4].CAL[1] = Convert.ToSingle(AL_SFT2.Text);
					Cali.Sect[4].CAL[2] = Convert.ToSingle(AL_HRD1.Text);
					Cali.Sect[4].CAL[3] = Convert.ToSingle(AL_HRD2.Text);
					Cali.Sect[4].CAL[4] = Convert.ToSingle(AL_SSD.Text);
					Cali.Sect[4].CAL[5] = Convert.ToSingle(AL_SHR.Text);
					Cali.Sect[5].CAL[0] = Convert.ToSingle(AL2_SOFT.Text);
					Cali.Sect[5].CAL[1] = Convert.ToSingle(AL2_SFT2.Text);
					Cali.Sect[5].CAL[2] = Convert.ToSingle(AL2_HRD1.Text);
					Cali.Sect[5].CAL[3] = Convert.ToSingle(AL2_HRD2.Text);
					Cali.Sect[5].CAL[4] = Convert.ToSingle(AL2_SSD.Text);
					Cali.Sect[5].CAL[5] = Convert.ToSingle(AL2_SHR.Text);
					// ComputeKB must run first because it fills Coef BKG, which is saved with the
					// other coefficients.
					ComputeKB();
					ComputeKB2();
				}
				else
				{
					// Input leaves the timer stopped; the other types, except Default, restart it
					// for sampling.
					if(Cali.type != CaliType.Default) 
					{
						timer1.Start();
					}
				}
			}
			catch (FormatException ex)
			{
				MessageBox.Show(ex.Message);
				// Values parsed before the failing box are already stored in Cali.
				buttonInput_Click(sender, e);
			}
		}

		private void buttonPrint_Click(object sender, System.EventArgs e)
		{
			// The button prints only the current type; the full report is reached through the
			// context menu.
			MenuItemPrintCurrent_Click(this, null);
		}
		//菜单
		private void MenuItemPrintALL_Click(object sender, EventArgs e)
		{
			//无浓度
			//1，测量刻度   2，检验层刻度    3，源前刻度    4，源后刻度
			int CaliTypeInde = (int)Cali.type;
			// Passes the raw enum value with the all-pages flag, unlike the current-report path,
			// which maps types to 0..3.
			PrintReport(CaliTypeInde,true);
		}

		private void MenuItemPrintCurrent_Click(object sender, System.EventArgs e)
		{
			// The three main types share report index 0; an unrecognised type gives -1.
			int CaliTypeInde = -1;
			switch (Cali.type)
			{
				case CaliType.Calibrate://刻度主+检验层
				case CaliType.Input://手动输入
				case CaliType.Default://软件默认赋值
					CaliTypeInde = 0;
					break;
				case CaliType.Verify://主刻度验证检验层
					CaliTypeInde = 1;
					break;
				case CaliType.Before://源前刻度测量
					CaliTypeInde = 2;
					break;
				case CaliType.After://源后刻度测量
					CaliTypeInde = 3;
					break;
				default:
					CaliTypeInde = -1;
					break;
			}	
			PrintReport(CaliTypeInde,false);
		}


		#region 报表打印
		/// <summary>
		/// 报表打印
		/// </summary>
		private void PrintReport(int CaliTypeInde,bool AllPrintFlag)
		{
			// Nothing is printed if the .cali file for the selected pair is missing or the report
			// method failed to load.
			try
			{
				String CaliFilePathAndName = CaliFilePath + comboBoxToolSN.Text + "&" + comboBoxRadioSN.Text + ".cali";
				if (File.Exists(CaliFilePathAndName))
				{
						if( null != Method_Print_Cali_Report)
						{	
							object[] One_Params = new object[] {CaliFilePathAndName,CaliTypeInde,AllPrintFlag};
							// Arguments are passed by position as path, type index and all-pages
							// flag. An exception inside the method arrives wrapped in
							// TargetInvocationException, so the message shown is the wrapper's.
							Method_Print_Cali_Report.Invoke(rObjExportFun, One_Params);	
						}
				}
		
			}
			catch (Exception ex)
			{
				MessageBox.Show("Inverse  " + ex.Message);
			}
		}
		/// <summary>
		///  动态装载DLL 库。
		/// </summary>
		private void LoadCaliReportAssembly()
		{
			// Loads the assembly from a fixed folder and looks up the type and method by name; any
			// failure is only reported, and the print fields may then stay null.
			try
			{
				string One_Full_Path_Name = CaliDllDir + CaliReportDll;
				Assembly One_Asm_CaliReport = null;
				One_Asm_CaliReport = Assembly.LoadFrom(One_Full_Path_Name);
				rTypeCaliReport = One_Asm_CaliReport.GetType("CaliReport.ExportFun");
				rObjExportFun = Activator.CreateInstance(rTypeCaliReport);
				Method_Print_Cali_Report = rTypeCaliReport.GetMethod("PrintCaliReport");
			}
			catch (Exception ex )
			{
				MessageBox.Show("CaliReport " + ex.Message);
			}
		}
		#endregion

		private void comboBoxToolSN_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// A selection of -1 becomes the cast value; LoadCaliFile then resets the type combo to
			// 0 itself.
			CaliType cali_type = (CaliType)comboBoxCaliType.SelectedIndex;
			LoadCaliFile(cali_type, false);
		}

		private void comboBoxSourceSN_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			CaliType cali_type = (CaliType)comboBoxCaliType.SelectedIndex;
			LoadCaliFile(cali_type, false);
		}

		/// <summary>
		/// Changing the type sets Cali.type, which ComputeKB, ComputeKB2, the tick and SaveCaliFile
		/// all branch on.
		/// </summary>
		private void comboBoxCaliType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			Cali.type = (CaliType)comboBoxCaliType.SelectedIndex;

			if(Cali.type == CaliType.Input)
			{
				textBoxM00.ReadOnly = false;
				textBoxM01.ReadOnly = false;
				textBoxM02.ReadOnly = false;
				textBoxM03.ReadOnly = false;
				textBoxM20.ReadOnly = false;
				textBoxM21.ReadOnly = false;
				textBoxM22.ReadOnly = false;
				textBoxM23.ReadOnly = false;
				textBoxM24.ReadOnly = false;
				MG_SOFT.ReadOnly = false;
				MG_SFT2.ReadOnly = false;
				MG_HRD1.ReadOnly = false;
				MG_HRD2.ReadOnly = false;
				MG_SSD.ReadOnly = false;
				MG_SHR.ReadOnly = false;
				MG2_SOFT.ReadOnly = false;
				MG2_SFT2.ReadOnly = false;
				MG2_HRD1.ReadOnly = false;
				MG2_HRD2.ReadOnly = false;
				MG2_SSD.ReadOnly = false;
				MG2_SHR.ReadOnly = false;
				AL_SOFT.ReadOnly = false;
				AL_SFT2.ReadOnly = false;
				AL_HRD1.ReadOnly = false;
				AL_HRD2.ReadOnly = false;
				AL_SSD.ReadOnly = false;
				AL_SHR.ReadOnly = false;
				AL2_SOFT.ReadOnly = false;
				AL2_SFT2.ReadOnly = false;
				AL2_HRD1.ReadOnly = false;
				AL2_HRD2.ReadOnly = false;
				AL2_SSD.ReadOnly = false;
				AL2_SHR.ReadOnly = false;
			}
			else
			{
				textBoxM00.ReadOnly = true;
				textBoxM01.ReadOnly = true;
				textBoxM02.ReadOnly = true;
				textBoxM03.ReadOnly = true;
				textBoxM20.ReadOnly = true;
				textBoxM21.ReadOnly = true;
				textBoxM22.ReadOnly = true;
				textBoxM23.ReadOnly = true;
				textBoxM24.ReadOnly = true;
				MG_SOFT.ReadOnly = true;
				MG_SFT2.ReadOnly = true;
				MG_HRD1.ReadOnly = true;
				MG_HRD2.ReadOnly = true;
				MG_SSD.ReadOnly = true;
				MG_SHR.ReadOnly = true;
				MG2_SOFT.ReadOnly = true;
				MG2_SFT2.ReadOnly = true;
				MG2_HRD1.ReadOnly = true;
				MG2_HRD2.ReadOnly = true;
				MG2_SSD.ReadOnly = true;
				MG2_SHR.ReadOnly = true;
				AL_SOFT.ReadOnly = true;
				AL_SFT2.ReadOnly = true;
				AL_HRD1.ReadOnly = true;
				AL_HRD2.ReadOnly = true;
				AL_SSD.ReadOnly = true;
				AL_SHR.ReadOnly = true;
				AL2_SOFT.ReadOnly = true;
				AL2_SFT2.ReadOnly = true;
				AL2_HRD1.ReadOnly = true;
				AL2_HRD2.ReadOnly = true;
				AL2_SSD.ReadOnly = true;
				AL2_SHR.ReadOnly = true;
			}
			//检验层没有镅铝主刻度和镅铝检验
			if (Cali.type == CaliType.Calibrate || Cali.type == CaliType.Input || Cali.type == CaliType.Default)
			{
				radioMG2.Enabled = true;
				radioAL.Enabled = true;
				radioAL2.Enabled = true;
				labelMG2.Visible = true;
				labelAL.Visible = true;
				labelAL2.Visible = true;
				labelMG.Text = "MG";
				radioMG.Text = "MG";
				ZDEN.Visible = false;
				ZCOR.Visible = false;
				PE.Visible = false;
				labelZDEN.Visible = false;
				labelZCOR.Visible = false;
				labelPE.Visible = false;
			}
			else
			{
				// Check types measure only the first standard, so the other three radios are
				// disabled and their boxes set to "0".
				radioMG2.Enabled = false;
				radioAL.Enabled = false;
				radioAL2.Enabled = false;
				labelMG2.Visible = false;
				labelAL.Visible = false;
				labelAL2.Visible = false;
				labelMG.Text = "检验层";
				radioMG.Text = "检验层";
				ZDEN.Visible = true;
				ZCOR.Visible = true;
				PE.Visible = true;
				labelZDEN.Visible = true;
				labelZCOR.Visible = true;
				labelPE.Visible = true;
				MG2_SOFT.Text = "0";
				MG2_SFT2.Text = "0";
				MG2_HRD1.Text = "0";
				MG2_HRD2.Text = "0";
				MG2_SSD.Text = "0";
				MG2_SHR.Text = "0";
				AL_SOFT.Text = "0";
				AL_SFT2.Text = "0";
				AL_HRD1.Text = "0";
				AL_HRD2.Text = "0";
				AL_SSD.Text = "0";
				AL_SHR.Text = "0";
				AL2_SOFT.Text = "0";
				AL2_SFT2.Text = "0";
				AL2_HRD1.Text = "0";
				AL2_HRD2.Text = "0";
				AL2_SSD.Text = "0";
				AL2_SHR.Text = "0";
			}

			radioMG.Checked = true;	//派
			// Set directly because radioMG.Checked = true does not raise CheckedChanged when it is
			// already checked.
			SampleCount = 3;
			LoadCaliFile(Cali.type, false);		//判断刻度单和标识源是否正确

		}

		private void buttonSave_Click(object sender, System.EventArgs e)
		{
			// The file is written before the curve row is updated. Answering No at the overwrite
			// prompt skips only the file; the coefficients below are still copied.
			Cali.type = (CaliType)comboBoxCaliType.SelectedIndex;
			SaveCaliFile();
			String FileName = comboBoxToolSN.Text;					//加入下拉框中以备选择

			// Only the tool list grows; a new source number is not added to its combo here.
			if(!comboBoxToolSN.Items.Contains(FileName))
			{
				comboBoxToolSN.Items.Add(FileName);
				comboBoxToolSN.SelectedItem = FileName;
			}

			//处理数据部分
			if (AceCtrl != null)
			{
				if (Cali.type == CaliType.Calibrate || Cali.type == CaliType.Input || Cali.type == CaliType.Default)		//是否是刻度或者是手工输入状态
				{
					int Indexsel=0;
					int i=0;
					// COEF1 and COEF2 get the energy line, COEF5 and COEF6 the PE line, COEF7 to
					// COEF12 the ZDEN values, and COEF13 to COEF18 the background. For example,
					// Indexsel 0 writes "COEF7".
					i=CurveNo[0];//应用从选择曲线编号获得Curveno【0】
					AceCtrl.DS.Tables["CURVE"].Rows[i]["COEF1"] = Cali.Coef[0].Spm_K[0];
					AceCtrl.DS.Tables["CURVE"].Rows[i]["COEF2"] = Cali.Coef[0].Spm_B[0];
					AceCtrl.DS.Tables["CURVE"].Rows[i]["COEF3"] = 0;
					AceCtrl.DS.Tables["CURVE"].Rows[i]["COEF4"] = 0;
					AceCtrl.DS.Tables["CURVE"].Rows[i]["COEF5"] = Cali.Coef[0].Spm_K[2];
					AceCtrl.DS.Tables["CURVE"].Rows[i]["COEF6"] = Cali.Coef[0].Spm_B[2];
					for(Indexsel = 0; Indexsel < 6; Indexsel++)
					{
						String Label = string.Format("COEF{0}", Indexsel + 7);
						AceCtrl.DS.Tables["CURVE"].Rows[i][Label] = (float)Cali.Coef[0].ZDEN[Indexsel];
					}
					for (Indexsel = 0; Indexsel < 6; Indexsel++)
					{
						String Label = string.Format("COEF{0}", Indexsel + 13);
						AceCtrl.DS.Tables["CURVE"].Rows[i][Label] = (float)Cali.Coef[0].BKG[Indexsel];
					}
					// Raised only for the main types, after the CURVE row has been changed.
					if(SaveCaliData != null)
					{
						SaveCaliData(this, new EventArgs());
					}
				}
			}
		}


		private void SaveCaliFile()											//保存数据
		{
			// The same Tool&Source.cali name that InitToolNum splits and LoadCaliFile opens.
			CaliFileName = this.CaliFilePath + this.comboBoxToolSN.Text +"&" + this.comboBoxRadioSN.Text + ".cali";
			Cali.ToolNum = comboBoxToolSN.Text;
			Cali.SourceNum = comboBoxRadioSN.Text;
			Cali.Operator = CommBuf.CalMsg.Operator;

			if (Cali.type == CaliType.Input || Cali.type == CaliType.Calibrate || Cali.type == CaliType.Default)
				Cali.FormatFile = "DenSpm100KII.xml";					//如果是主刻度
			else
				Cali.FormatFile = "DenSpm100KIICheck.xml";				//如果不是主刻度,是检验层或软铝刻度标准等

			// A new file gets its base tables first; an existing one prompts before overwrite only
			// for Calibrate and Input.
			if(!File.Exists(CaliFileName))			/*查看在目标目录中是否存在USER.cali文件，如不存在创建文件*/
			{
                Cali.NewFile(CaliFileName);
                Cali.OpenConnect(CaliFileName);
                Cali.CreateTable();
                Cali.CloseConnect();
			}
			else
			{
				if (Cali.type == CaliType.Calibrate || Cali.type == CaliType.Input)
				{
					DialogResult ret = MessageBox.Show(CaliFileName + "已经存在，是否覆盖?", "覆盖提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
					if (ret == DialogResult.No) return;
				}
			}
			// Default may create the file but never writes a type table; other types get their
			// table created if missing, then saved.
			if(Cali.type != CaliType.Default)
			{
				Cali.OpenConnect(CaliFileName);
				if (!Cali.TableExist(Cali.type))	 Cali.CreateCaliTypeTable(Cali.type);
				Cali.SaveTable(Cali.type);
				Cali.CloseConnect();
			}
		}

		/// <summary>
		/// The radios set the step that buttonSampleZDEN will run, and therefore the section that
		/// gets filled.
		/// </summary>
		private void radioMG_CheckedChanged(object sender, System.EventArgs e)
		{
			SampleCount = 3;
		}

		private void radioMG2_CheckedChanged(object sender, System.EventArgs e)
		{
			SampleCount = 4;
		}

		private void radioAL_CheckedChanged(object sender, System.EventArgs e)
		{
			SampleCount = 5;
		}

		private void radioAL2_CheckedChanged(object sender, System.EventArgs e)
		{
			SampleCount = 6;
		}

		/// <summary>
		/// The interval is read only when a sample button is pressed, so changing it mid-run has no
		/// effect on that run.
		/// </summary>
		private void numericInterval_ValueChanged(object sender, System.EventArgs e)
		{
		}


	}
}
