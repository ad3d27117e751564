/*
 * Ray traces a scene into its own window and keeps the result as a bitmap that can be saved.
 * Loading replaces the scene with one light and the faces of a model file, then invalidates the
 * form. The Paint handler then casts (2A+1)² rays per pixel from the origin, colours each hit
 * through LightManager.DiffuseLighting and paints each pixel as soon as it is done.
 * Application.DoEvents inside the sample loop lets the timer write the progress percentage into
 * the title bar while rendering goes on.
 */
namespace Raytracer2
{
	using System;
    using System.Windows.Forms;
	using System.Drawing;
    using System.ComponentModel;
	/// <summary>
	/// Summary description for Form1.
	/// </summary>
	public class Form1 : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Timer timer1;
		private Object3D[] listaOggetti= new Object3D[290];
		/// <summary>
		/// Set to ask for a full render on the next Paint; cleared as soon as rendering starts.
		/// </summary>
		private bool redraw;
		/// <summary>
		/// Half-width A of the sample grid, so each pixel takes (2A+1)² samples; A=1 gives 3×3 = 9.
		/// </summary>
		private int AASamples;
		private Light[]listaLuci = new Light[2];
		/// <summary>
		/// Samples cast since the last timer tick; both the tick and the start of a render reset
		/// it.
		/// </summary>
		public int rays;
		/// <summary>
		/// Pixel count of the window, Width*Height, kept current by Resize and used as the progress
		/// denominator.
		/// </summary>
		public int totrays;
		/// <summary>
		/// Samples cast in the current render; reset when rendering starts.
		/// </summary>
		public int totaleraggi;
        private System.Windows.Forms.ToolBar toolBar1;
        private System.Windows.Forms.ToolBarButton toolBarButton1;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        /// <summary>
        /// The last render, kept so that a Paint without redraw can show it and the toolbar button
        /// can save it.
        /// </summary>
        private Bitmap Renderimage;

        //COSTRUTTORE DEL FORM PRINCIPALE
		public Form1(int AASamples,Object3D[] listaogg,Light[] listaluci )
		{
			InitializeComponent();
			totrays = this.Width*this.Height;
			this.AASamples = AASamples;
			listaOggetti=listaogg;
			listaLuci=listaluci;
			// These statics are shared by every LightManager: NIterazioniRiflessione 4 caps the
			// reflection depth, and VolumeLightingIterations 4 gives 4³ = 64 soft-shadow samples
			// per light.
			LightManager.Ambient=0.1f;
			LightManager.BackGroundcolor = new Color(0.0f,0.0f,0.0f);
			LightManager.VolumeLightingIterations =4;
			LightManager.NIterazioniRiflessione=4;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.toolBar1 = new System.Windows.Forms.ToolBar();
            this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // toolBar1
            // 
            this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButton1});
            this.toolBar1.ButtonSize = new System.Drawing.Size(18, 18);
            this.toolBar1.DropDownArrows = true;
            this.toolBar1.ImageList = this.imageList1;
            this.toolBar1.Location = new System.Drawing.Point(0, 0);
            this.toolBar1.Name = "toolBar1";
            this.toolBar1.ShowToolTips = true;
            this.toolBar1.Size = new System.Drawing.Size(543, 28);
            this.toolBar1.TabIndex = 2;
            this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
            // 
            // toolBarButton1
            // 
            this.toolBarButton1.ImageIndex = 0;
            this.toolBarButton1.Name = "toolBarButton1";
            this.toolBarButton1.ToolTipText = "Saves current Render";
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "");
            // 
            // Form1
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(543, 319);
            this.Controls.Add(this.toolBar1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "Form1";
            this.Text = "J Tracer by Sample Author";
            this.TopMost = true;
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.Form1_Paint);
            this.Resize += new System.EventHandler(this.Form1_Resize);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
		private void Form1_Load(object sender, System.EventArgs e)
		{
            redraw = true;
			// Invalidate only queues a Paint, which runs after Load returns, so the scene set
			// below is in place when rendering starts.
			this.Invalidate();
            //INIZIALIZZAZIONI DI BASE - PER TEST
			LightManager.BackGroundcolor = new Color(0.0f,0.0f,0.0f); //CAMBIARE QUESTA RIGA PER CAMBIARE IL COLORE DI SFONDO
			// The lights and objects passed to the constructor are replaced here. The model file
			// must sit beside the executable; loadModel returns null if the file does not exist.
			listaLuci = new Light[1];
			listaLuci[0] = new Light(-50,-100,0,0.9f); 
			listaOggetti = Xloader.loadModel(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cubo.x"));
		}
		private void button1_Click(object sender, System.EventArgs e)
		{
			redraw=true;
			this.Invalidate();
		}
       
        /// <summary>
        /// The checkerboard is painted on every Paint. Rendering runs only when redraw is set, and
        /// the flag is cleared first so a Paint raised from DoEvents returns early, after drawing
        /// what has been rendered so far.
        /// </summary>
        private void Form1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{

			bool scacchiera = false; //scacchiera trasparente per immagini png e gif
				for(int a=0;a<this.Width;a+=10)
				{
					for(int b=0;b<this.Height;b+=10)
					{
						scacchiera = !scacchiera;
						if (scacchiera)
						{
							e.Graphics.FillRectangle(Brushes.LightGray,new Rectangle(a,b,10,10));
						}
						else
						{
							e.Graphics.FillRectangle(Brushes.White,new Rectangle(a,b,10,10));
						}
					}
				}
			if (!this.redraw)
			{
				if (Renderimage != null)
				{
					e.Graphics.DrawImage(Renderimage, 0, 0);
				}
				return;
			}
			
			this.redraw = false;
			this.rays =0;
			Raytracer2.Color color = new Color(0,0,0);
			System.Drawing.SolidBrush solidbrush;
			float width2f = this.Width/2;
			float height2f = this.Height/2;
            LightManager Chiamaluce = new LightManager(); 
            IntersectInfo info = new IntersectInfo();
            IntersectInfo NearestInfo = new IntersectInfo();
            // Starting the nearest distance at the norm of (10000,10000,10000) lets the first real
            // hit win.
            NearestInfo.Posizione = new Vector(10000,10000,10000);
			Vector pos = new Vector(0.0f,0.0f,0.0f);
			this.totaleraggi =0;
			Vector to;
			Object3D oggetto; //oggetto di punta
			Object3D Corr =null; //Corr = oggetto corrente
			// Ten extra pixels on each side, because the x loop runs up to and including Width.
			Renderimage = new System.Drawing.Bitmap(this.Width+10,this.Height+10);
			for(int y=0;y<this.Height;y++)
			{
				for(int x=0;x<=this.Width;x++)
				{
					color = new Color(0,0,0);
					// Offsets run from -A to A in half-pixel steps; with A=1 they are -0.5, 0 and
					// 0.5 on each axis.
					for(int rayx=-AASamples;rayx<AASamples+1;rayx++) // 3x3 oppure 12x12 - attrvarso rayx e rayy
					{
						for(int rayy=-AASamples;rayy<AASamples+1;rayy++)
						{
							this.rays++;
							totaleraggi++;
							System.Windows.Forms.Application.DoEvents();
							
							// The camera sits at the origin looking down +z, with the image plane
							// at z=250 centred on the window. Pixel (w/2, h/2) with no offset
							// gives (0,0,250), straight ahead.
							to= new Vector(x-width2f+rayx*0.5f,y-height2f+rayy*0.5f,250).normalizzato();
							Corr = null;
							// The norm of (100000,100000,100000) is about 173205, so hits farther
							// than that from the origin are ignored.
							NearestInfo.Posizione= new Vector(100000,100000,100000);
							for(int i=0;i<listaOggetti.Length;i++)
							{
								oggetto = listaOggetti[i];
								info= oggetto.IntersectionTest(pos,to);
								// Every ray starts at the origin, so the norm of the hit position
								// is its distance along the ray.
								if(info.DoesIntersect && info.Posizione.norma()<NearestInfo.Posizione.norma())
								{
									Corr=oggetto;
									NearestInfo = info;
								}
							}
							if(Corr!=null)
							{
								// to-pos equals to here, because pos is the origin.
								color +=Chiamaluce.DiffuseLighting(NearestInfo,listaLuci,listaOggetti, to-pos);
							}
							else
							{
								color +=LightManager.BackGroundcolor; //colore sfondo ..
							}
						}
					}
					// 4A²+4A+1 is (2A+1)², the number of samples, so this averages them.
					color /=( 4*AASamples*AASamples+4*AASamples+1 );
					solidbrush = new SolidBrush(color.ToColorWinForms());
					e.Graphics.FillRectangle(solidbrush,x,y,1,1);
					Renderimage.SetPixel(x,y,solidbrush.Color);
					solidbrush.Dispose();

				}
			}
			this.redraw= false;


		}

		private void timer1_Tick(object sender, System.EventArgs e)
		{
			// Integer arithmetic that counts samples against the (2A+1)² samples of every pixel.
			float percentage =this.totaleraggi*100/(totrays*( 4*AASamples*AASamples+4*AASamples+1 ));
            this.rays = 0;
			// Example: 4500 samples over 1000 pixels with A=1 gives 450000/9000 = 50, shown as
			// "50%".
			this.Text=percentage.ToString()+"%";

		}

		private void Form1_Resize(object sender, System.EventArgs e)
		{
			this.totrays = this.Width*this.Height;
		}

        private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {
            // Saves the last render under the file name picked in the dialog.
            if (e.Button == toolBar1.Buttons[0])
            {
                if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    Renderimage.Save(saveFileDialog1.FileName);
                }
            }
        }
    }
}
