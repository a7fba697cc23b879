namespace MindFusion.Diagramming.WinForms.Samples.CS.SequenceDiagram
{
    partial class MainForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.shapeListBox1 = new MindFusion.Diagramming.WinForms.ShapeListBox();
            this.diagramView1 = new MindFusion.Diagramming.WinForms.DiagramView();
            this.diagram1 = new MindFusion.Diagramming.Diagram();
            this.SuspendLayout();
            // 
            // shapeListBox1
            // 
            this.shapeListBox1.AllowDrop = true;
            this.shapeListBox1.Dock = System.Windows.Forms.DockStyle.Right;
            this.shapeListBox1.FormattingEnabled = true;
            this.shapeListBox1.Location = new System.Drawing.Point(664, 0);
            this.shapeListBox1.Name = "shapeListBox1";
            this.shapeListBox1.Size = new System.Drawing.Size(120, 562);
            this.shapeListBox1.TabIndex = 0;
            // 
            // diagramView1
            // 
            this.diagramView1.AllowDrop = true;
            this.diagramView1.AllowInplaceEdit = true;
            this.diagramView1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(255)))));
            this.diagramView1.Diagram = this.diagram1;
            this.diagramView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.diagramView1.Location = new System.Drawing.Point(0, 0);
            this.diagramView1.Name = "diagramView1";
            this.diagramView1.ShowScrollbars = false;
            this.diagramView1.Size = new System.Drawing.Size(664, 562);
            this.diagramView1.TabIndex = 1;
            this.diagramView1.Text = "diagramView1";
            // 
            // diagram1
            // 
            this.diagram1.BackBrush = new MindFusion.Drawing.LinearGradientBrush("90;#FFFFFFFF;#FF4169E1;0;0;0;0;");
            this.diagram1.NodeCreated += new System.EventHandler<MindFusion.Diagramming.NodeEventArgs>(this.diagram1_NodeCreated);
            this.diagram1.LinkCreated += new System.EventHandler<MindFusion.Diagramming.LinkEventArgs>(this.diagram1_LinkCreated);
            this.diagram1.NodeModified += new System.EventHandler<MindFusion.Diagramming.NodeEventArgs>(this.diagram1_NodeModified);
            this.diagram1.DrawBackground += new System.EventHandler<MindFusion.Diagramming.DiagramEventArgs>(this.diagram1_DrawBackground);
            this.diagram1.NodeDeleting += new System.EventHandler<MindFusion.Diagramming.NodeValidationEventArgs>(this.diagram1_NodeDeleting);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 562);
            this.Controls.Add(this.diagramView1);
            this.Controls.Add(this.shapeListBox1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "MindFusion.Diagramming Sample: Sequence Diagram";
            this.ResumeLayout(false);

        }

        private MindFusion.Diagramming.WinForms.ShapeListBox shapeListBox1;
        private MindFusion.Diagramming.WinForms.DiagramView diagramView1;
        private MindFusion.Diagramming.Diagram diagram1;
    }
}
