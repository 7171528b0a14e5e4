namespace Cyotek.Windows.Forms
{
  partial class BoxPaddingEditor
  {
    /// <summary> 
    /// Variable nécessaire au concepteur.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary> 
    /// Nettoyage des ressources utilisées.
    /// </summary>
    /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Code généré par le Concepteur de composants

    /// <summary> 
    /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
    /// le contenu de cette méthode avec l'éditeur de code.
    /// </summary>
    private void InitializeComponent()
    {
      this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
      this.topIntegerUpDown = new Cyotek.Windows.Forms.IntegerUpDown();
      this.leftIntegerUpDown = new Cyotek.Windows.Forms.IntegerUpDown();
      this.rightIntegerUpDown = new Cyotek.Windows.Forms.IntegerUpDown();
      this.bottomIntegerUpDown = new Cyotek.Windows.Forms.IntegerUpDown();
      this.tableLayoutPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.topIntegerUpDown)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.leftIntegerUpDown)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.rightIntegerUpDown)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.bottomIntegerUpDown)).BeginInit();
      this.SuspendLayout();
      // 
      // tableLayoutPanel1
      // 
      this.tableLayoutPanel.ColumnCount = 3;
      this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
      this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
      this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
      this.tableLayoutPanel.Controls.Add(this.topIntegerUpDown, 1, 0);
      this.tableLayoutPanel.Controls.Add(this.leftIntegerUpDown, 0, 1);
      this.tableLayoutPanel.Controls.Add(this.rightIntegerUpDown, 2, 1);
      this.tableLayoutPanel.Controls.Add(this.bottomIntegerUpDown, 1, 2);
      this.tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
      this.tableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
      this.tableLayoutPanel.Name = "tableLayoutPanel1";
      this.tableLayoutPanel.RowCount = 3;
      this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
      this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
      this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
      this.tableLayoutPanel.Size = new System.Drawing.Size(160, 74);
      this.tableLayoutPanel.TabIndex = 0;
      // 
      // integerUpDown1
      // 
      this.topIntegerUpDown.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.topIntegerUpDown.Location = new System.Drawing.Point(53, 0);
      this.topIntegerUpDown.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
      this.topIntegerUpDown.Maximum = (int)new decimal(new int[] {
            100,
            0,
            0,
            0});
      this.topIntegerUpDown.Minimum = (int)new decimal(new int[] {
            0,
            0,
            0,
            0});
      this.topIntegerUpDown.Name = "integerUpDown1";
      this.topIntegerUpDown.Size = new System.Drawing.Size(53, 20);
      this.topIntegerUpDown.TabIndex = 0;
      this.topIntegerUpDown.Value = (int)new decimal(new int[] {
            0,
            0,
            0,
            0});
      this.topIntegerUpDown.ValueChanged += this.IntegerUpDownValueChangedHandler;
      this.topIntegerUpDown.Enter += this.IntegerUpDownEnterHandler;
      // 
      // integerUpDown2
      // 
      this.leftIntegerUpDown.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.leftIntegerUpDown.Location = new System.Drawing.Point(0, 24);
      this.leftIntegerUpDown.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
      this.leftIntegerUpDown.Maximum = (int)new decimal(new int[] {
            100,
            0,
            0,
            0});
      this.leftIntegerUpDown.Minimum = (int)new decimal(new int[] {
            0,
            0,
            0,
            0});
      this.leftIntegerUpDown.Name = "integerUpDown2";
      this.leftIntegerUpDown.Size = new System.Drawing.Size(50, 20);
      this.leftIntegerUpDown.TabIndex = 1;
      this.leftIntegerUpDown.Value = (int)new decimal(new int[] {
            0,
            0,
            0,
            0});
      this.leftIntegerUpDown.ValueChanged += this.IntegerUpDownValueChangedHandler;
      this.leftIntegerUpDown.Enter += this.IntegerUpDownEnterHandler;
      // 
      // integerUpDown3
      // 
      this.rightIntegerUpDown.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.rightIntegerUpDown.Location = new System.Drawing.Point(109, 24);
      this.rightIntegerUpDown.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
      this.rightIntegerUpDown.Maximum = (int)new decimal(new int[] {
            100,
            0,
            0,
            0});
      this.rightIntegerUpDown.Minimum = (int)new decimal(new int[] {
            0,
            0,
            0,
            0});
      this.rightIntegerUpDown.Name = "integerUpDown3";
      this.rightIntegerUpDown.Size = new System.Drawing.Size(51, 20);
      this.rightIntegerUpDown.TabIndex = 2;
      this.rightIntegerUpDown.Value = (int)new decimal(new int[] {
            0,
            0,
            0,
            0});
      this.rightIntegerUpDown.ValueChanged += this.IntegerUpDownValueChangedHandler;
      this.rightIntegerUpDown.Enter += this.IntegerUpDownEnterHandler;
      // 
      // integerUpDown4
      // 
      this.bottomIntegerUpDown.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.bottomIntegerUpDown.Location = new System.Drawing.Point(53, 48);
      this.bottomIntegerUpDown.Margin = new System.Windows.Forms.Padding(0);
      this.bottomIntegerUpDown.Maximum = (int)new decimal(new int[] {
            100,
            0,
            0,
            0});
      this.bottomIntegerUpDown.Minimum = (int)new decimal(new int[] {
            0,
            0,
            0,
            0});
      this.bottomIntegerUpDown.Name = "integerUpDown4";
      this.bottomIntegerUpDown.Size = new System.Drawing.Size(53, 20);
      this.bottomIntegerUpDown.TabIndex = 3;
      this.bottomIntegerUpDown.Value = (int)new decimal(new int[] {
            0,
            0,
            0,
            0});
      this.bottomIntegerUpDown.ValueChanged += this.IntegerUpDownValueChangedHandler;
      this.bottomIntegerUpDown.Enter += this.IntegerUpDownEnterHandler;
      // 
      // BoxPaddingEditor
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.tableLayoutPanel);
      this.Name = "BoxPaddingEditor";
      this.Size = new System.Drawing.Size(160, 74);
      this.tableLayoutPanel.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.topIntegerUpDown)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.leftIntegerUpDown)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.rightIntegerUpDown)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.bottomIntegerUpDown)).EndInit();
      this.ResumeLayout(false);

    }

    #endregion

    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
    private IntegerUpDown topIntegerUpDown;
    private IntegerUpDown leftIntegerUpDown;
    private IntegerUpDown rightIntegerUpDown;
    private IntegerUpDown bottomIntegerUpDown;
  }
}
