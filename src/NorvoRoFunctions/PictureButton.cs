/*
 * A ToolStrip that holds one split button and lets the user save a bitmap either to the clipboard
 * or to a file. The drop-down offers both targets. Picking one goes through SetControlChecked,
 * which checks that item alone and copies its caption onto the button; SetSaveType then stores the
 * choice and raises SaveTypeChanged. Pressing the button face raises this control's Click with the
 * current SaveType; the control never saves by itself, so a handler has to call SaveBitmap with a
 * bitmap and a type. Failures are kept as text in LastError instead of being thrown, and every
 * constructor runs InitializeComponent first through CommonInitialize.
 */
using static NorvoRoFunctions.PictureButton;

namespace NorvoRoFunctions {
	public class PictureButton : System.Windows.Forms.ToolStrip {
		//-------------------------------------------------------------
		private string _lasterror = "";
		/// <summary>
		/// Seeds the save dialog's file name and is replaced by the chosen path after each file
		/// save, so the next dialog opens on the previous name.
		/// </summary>
		private string _lastfilename = "";

		/// <summary>
		/// This default matches the designer state, where the clipboard item starts checked and the
		/// button reads "Save To Clipboard"; keep the two in step if either changes.
		/// </summary>
		private SaveType _st = SaveType.SaveToClipBoard;
		private System.Windows.Forms.AutoSizeMode _asm = System.Windows.Forms.AutoSizeMode.GrowOnly;
		//-------------------------------------------------------------
		public class PictureButtonEventArgs : System.EventArgs {
			//---------------------------------------------------------
			private SaveType _st = SaveType.SaveToClipBoard;
			//---------------------------------------------------------
			public PictureButtonEventArgs (SaveType st) {
				// The type is copied when the event is raised, so a handler sees the type in force
				// at that moment even if the selection changes later.
				_st = st;
			}
			//---------------------------------------------------------
			public SaveType SavingType {
				get {
					return _st;
				}
			}

		} // class PictureButtonEventArgs
		//-------------------------------------------------------------
		public event System.EventHandler<PictureButtonEventArgs> Click;
		//-------------------------------------------------------------
		public event System.EventHandler<PictureButtonEventArgs> SaveTypeChanged;
		//-------------------------------------------------------------
		public enum SaveType {
			SaveToFile,
			SaveToClipBoard,
		} // enum SaveType
		//-------------------------------------------------------------
		[System.ComponentModel.Browsable( false )]
		public override string Text {
			get {
				// Text is routed to the split button rather than the ToolStrip itself and is
				// hidden from the property grid; ButtonText reads and writes the same value.
				return tssb1.Text;
			}
			set {
				tssb1.Text = value;
			}

		}
		//-------------------------------------------------------------
		[System.ComponentModel.Browsable( false )]
		public string LastError {
			get {
				return _lasterror;
			}
		}
		//-------------------------------------------------------------
		public System.Windows.Forms.ToolStripItemDisplayStyle ButtonDisplayStyle {
			get {
				// The constructors set this to Text, ImageAndText or Image according to which of
				// text and image they receive.
				return tssb1.DisplayStyle;
			}
			set {
				tssb1.DisplayStyle = value;
			}
		}
		//-------------------------------------------------------------
		[System.ComponentModel.Browsable( false )]
		public string ButtonText {
			get {
				return tssb1.Text;
			}
			set {
				tssb1.Text = value;
			}
		}
		//-------------------------------------------------------------
		[System.ComponentModel.Browsable( false )]
		public System.Windows.Forms.AutoSizeMode AutoSizeMode {
			get {
				return _asm;
			}
			set {
				_asm = value;
			}
		}
		//-------------------------------------------------------------
		public System.Drawing.Image ButtonImage {
			get {
				return tssb1.Image;
			}
			set {
				tssb1.Image = value;
			}
		}
		//-------------------------------------------------------------
		public System.Drawing.Size ButtonScalling {
			get {
				// Maps to the ToolStrip's ImageScalingSize, the size that item images are scaled
				// to.
				return ImageScalingSize;
			}
			set {
				ImageScalingSize = value;
			}
		}
		//-------------------------------------------------------------
		public SaveType SavingType {
			get {
				return _st;
			}
			set {
				// Setting the property updates the stored type, the checkmarks and the button
				// caption, but unlike a menu click it does not raise SaveTypeChanged.
				_st = value;

				// Values outside the two enum members are stored but leave the checkmarks and
				// caption unchanged.
				if (value == SaveType.SaveToClipBoard) {
					SetControlChecked( tsmiSaveToClipboard );
				}
				else if( value == SaveType.SaveToFile)
				{
					SetControlChecked( tsmiSaveToFile );
				}

			}
		}
		//-------------------------------------------------------------
		public string LastFileName {
			get {
				return _lastfilename;
			}

			set {
				_lastfilename= value;
			}
		}
		//-------------------------------------------------------------
		void SetError (string msg, System.Exception ee) {
			// For example, msg "Save Bitmap" with an IOException whose message is "denied" gives
			// "Save Bitmap: {IOException} denied".
			_lasterror = msg + ": {" + ee.GetType().Name + "} " + ee.Message;
		} // SetError()
		//-------------------------------------------------------------
		public void ResetError () {
			_lasterror = "";
		}
		//-------------------------------------------------------------
		// constructor
		//
		public PictureButton (string ButtonText) {
			// CommonInitialize creates tssb1, so it must run before tssb1 is touched here; in the
			// reverse order these lines would throw NullReferenceException.
			CommonInitialize();
			tssb1.Text = ButtonText;
			
			tssb1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;

		} // ctor
		//-------------------------------------------------------------
		// constructor
		//
		public PictureButton (string ButtonText, System.Drawing.Image ButtonImage) {
			CommonInitialize();
			tssb1.Text = ButtonText;
			tssb1.Image = ButtonImage;
			
			tssb1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
		} // ctor
		//-------------------------------------------------------------
		// constructor
		//
		public PictureButton (System.Drawing.Image ButtonImage) {
			CommonInitialize();
			tssb1.Image = ButtonImage;
			
			tssb1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
		} // ctor
		//-------------------------------------------------------------
		// constructor
		//
		public PictureButton () {
			// Keeps the designer defaults: caption "Save To Clipboard", the resource image, and
			// the split button's own default display style.
			CommonInitialize();
		} // ctor
		//-------------------------------------------------------------
		void CommonInitialize () {
			InitializeComponent();
			
			// ButtonClick fires only for the button face, not the drop-down arrow, so opening the
			// menu never raises this control's Click.
			tssb1.ButtonClick += new System.EventHandler( this.tssb1_ButtonClick );
		} // CommonInitialize()
		//-------------------------------------------------------------
		public bool SaveBitmap (System.Drawing.Bitmap bmp, SaveType st) {
			// The result is true only when the clipboard holds bitmap data after the copy, or when
			// the chosen file exists after the save; a cancelled dialog or any exception leaves it
			// false.
			bool ret = false;

			try {
				// Clearing first makes LastError describe only this call.
				ResetError();
				
				if (st == SaveType.SaveToClipBoard) {
					System.Windows.Forms.Clipboard.SetImage( bmp );
					// Success is judged by reading the clipboard back for bitmap-format data
					// instead of trusting SetImage alone.
					ret = System.Windows.Forms.Clipboard.ContainsData( System.Windows.Forms.DataFormats.Bitmap );
				} else if( st == SaveType.SaveToFile)
				{
					sfd1.FileName = _lastfilename;
					{
						// The dialog is owned by this control. Cancelling leaves ret false with
						// LastError empty, so a caller can tell a cancel from a failure.
						if(sfd1.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
						{
							string strFilename = sfd1.FileName;
							System.Drawing.Imaging.ImageFormat imf = System.Drawing.Imaging.ImageFormat.Png;

							// Only a ".bmp" extension, in any letter case, switches to BMP.
							// "shot.BMP" is written as BMP, while "shot.jpg" or a name with no
							// extension is written as PNG data.
							if (System.IO.Path.GetExtension( strFilename).Equals(".bmp",System.StringComparison.InvariantCultureIgnoreCase) == true)
							{
								imf = System.Drawing.Imaging.ImageFormat.Bmp;
							}
							bmp.Save( strFilename, imf );
							ret = System.IO.File.Exists( strFilename );
							// Reached only after Save returns without throwing, so a failed save
							// keeps the earlier name for the next dialog.
							_lastfilename = strFilename;
						}
					}
				}
			} catch (System.Exception ee) {
				// Every failure, including clipboard or file I/O errors, ends here and is reported
				// through LastError and a false return.
				SetError( "Save Bitmap", ee );
			}
			

			return ret;
		} // SaveBitmap()
		//-------------------------------------------------------------
		void SetControlChecked (System.Windows.Forms.ToolStripMenuItem inTSMI) {
			// The button caption mirrors the chosen item, for example "Save To File".
			tssb1.Text = inTSMI.Text;
			foreach (var tsmi in this.toolStripDropDownMenu1.Items) {
				var tsmi2 = tsmi as System.Windows.Forms.ToolStripMenuItem;
				// Exactly the passed item ends up checked, so the two items act like radio buttons
				// even though CheckOnClick toggles them.
				tsmi2.Checked = (tsmi2 == inTSMI);
			}
		} // SetControlChecked()
		//-------------------------------------------------------------
		void SetSaveType (SaveType st) {
			this._st = st;
			if (this.SaveTypeChanged != null) {
				// PictureButtonEventArgs carries the new type, so handlers need not read
				// SavingType back.
				this.SaveTypeChanged( this, new PictureButtonEventArgs( st ) );
			}
		} // SetSaveType()
		//-------------------------------------------------------------
		void tsmiSaveToFile_Click (object sender, System.EventArgs e) {
			// CheckOnClick may have toggled the item off; SetControlChecked sets it back on, so
			// the check below passes and the file type is recorded.
			SetControlChecked( (System.Windows.Forms.ToolStripMenuItem)(sender) );
			if (this.tsmiSaveToFile.Checked == true) {
				SetSaveType( SaveType.SaveToFile );
			}
		} // tsmiSaveToFile_Click()
		//-------------------------------------------------------------
		private void tsmiSaveToClipboard_Click (object sender, System.EventArgs e) {
			// Same pattern as the file item: re-check the clicked item, then record the clipboard
			// type and raise SaveTypeChanged.
			SetControlChecked( (System.Windows.Forms.ToolStripMenuItem)(sender) );
			if (this.tsmiSaveToClipboard.Checked == true) {
				SetSaveType( SaveType.SaveToClipBoard );
			}
		} // tsmiSaveToClipboard_Click()
		//-------------------------------------------------------------
		private void tssb1_ButtonClick (object sender, System.EventArgs e) {
			if (Click != null) {
				// The current type travels with the event so a handler can pass e.SavingType
				// straight to SaveBitmap.
				Click( this, new PictureButtonEventArgs(_st) );
			}
		} // tssb1_ButtonClick()
		//-------------------------------------------------------------
		protected override void Dispose (bool disposing) {
			// Only the designer container is disposed here; the base call disposes the ToolStrip
			// and its items.
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose( disposing );
		} // Dispose()
		//-------------------------------------------------------------
		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent () {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( PictureButton ) );
			this.sfd1 = new System.Windows.Forms.SaveFileDialog();
			this.tssb1 = new System.Windows.Forms.ToolStripSplitButton();
			this.toolStripDropDownMenu1 = new System.Windows.Forms.ToolStripDropDownMenu();
			this.tsmiSaveToClipboard = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmiSaveToFile = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripDropDownMenu1.SuspendLayout();
			this.SuspendLayout();
			// 
			// sfd1
			// 
			this.sfd1.DefaultExt = "png";
			// The PNG entry comes first and DefaultExt is "png", so by default a typed name
			// without an extension is saved as a .png file.
			this.sfd1.Filter = "PNG Image (*.PNG)|*.png|Bitmap Files(*.bmp)|*.bmp|All Files(*.*)|*.*";
			this.sfd1.RestoreDirectory = true;
			this.sfd1.SupportMultiDottedExtensions = true;
			this.sfd1.Title = "Save Bitmap as:";
			// 
			// tssb1
			// 
			this.tssb1.DropDown = this.toolStripDropDownMenu1;
			this.tssb1.Image = ((System.Drawing.Image)( resources.GetObject( "tssb1.Image" ) ));
			this.tssb1.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tssb1.Name = "tssb1";
			this.tssb1.Size = new System.Drawing.Size( 134, 20 );
			this.tssb1.Text = "Save To Clipboard";
			// 
			// toolStripDropDownMenu1
			// 
			this.toolStripDropDownMenu1.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.tsmiSaveToClipboard,
            this.tsmiSaveToFile} );
			this.toolStripDropDownMenu1.Name = "toolStripDropDownMenu1";
			this.toolStripDropDownMenu1.Size = new System.Drawing.Size( 170, 48 );
			// 
			// tsmiSaveToClipboard
			// 
			this.tsmiSaveToClipboard.AutoToolTip = true;
			// Starts checked to match _st's default of SaveToClipBoard and the button caption set
			// above.
			this.tsmiSaveToClipboard.Checked = true;
			// CheckOnClick toggles the item before Click fires; the click handlers then force the
			// clicked item back on via SetControlChecked.
			this.tsmiSaveToClipboard.CheckOnClick = true;
			this.tsmiSaveToClipboard.CheckState = System.Windows.Forms.CheckState.Checked;
			this.tsmiSaveToClipboard.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.tsmiSaveToClipboard.Name = "tsmiSaveToClipboard";
			this.tsmiSaveToClipboard.Size = new System.Drawing.Size( 169, 22 );
			this.tsmiSaveToClipboard.Text = "Save To Clipboard";
			this.tsmiSaveToClipboard.Click += new System.EventHandler( this.tsmiSaveToClipboard_Click );
			// 
			// tsmiSaveToFile
			// 
			this.tsmiSaveToFile.AutoToolTip = true;
			// Starts unchecked because the clipboard is the initial save type.
			this.tsmiSaveToFile.CheckOnClick = true;
			this.tsmiSaveToFile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.tsmiSaveToFile.Name = "tsmiSaveToFile";
			this.tsmiSaveToFile.Size = new System.Drawing.Size( 169, 22 );
			this.tsmiSaveToFile.Text = "Save To File";
			this.tsmiSaveToFile.Click += new System.EventHandler( this.tsmiSaveToFile_Click );
			// 
			// PictureButton
			// 
			this.Dock = System.Windows.Forms.DockStyle.None;
			// Hiding the grip and stretching let the strip behave like a single button rather than
			// a movable toolbar.
			this.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.tssb1} );
			this.Stretch = true;
			this.toolStripDropDownMenu1.ResumeLayout( false );
			this.ResumeLayout( false );

		} // InitializeComponent()

		#endregion
		//-------------------------------------------------------------
		private System.Windows.Forms.ToolStripDropDownMenu toolStripDropDownMenu1;
		private System.Windows.Forms.SaveFileDialog sfd1;
		private System.Windows.Forms.ToolStripSplitButton tssb1;
		private System.Windows.Forms.ToolStripMenuItem tsmiSaveToClipboard;
		private System.Windows.Forms.ToolStripMenuItem tsmiSaveToFile;
		private System.ComponentModel.IContainer components;
		//-------------------------------------------------------------
	} // class PictureButton
} // namespace
