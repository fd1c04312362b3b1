using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.IO;

namespace TSv1.Controls
{
	/// <summary>
	/// Displays binary data in Hex and/or Text format.
	/// The data source must be an AbstractDataProvider, which manages Data access.
	/// 
	/// </summary>
	public class DataViewer : Control
	{
		#region Public properties

		public string Header
		{
			get { return _header; }
			set 
			{ 
				_header = value;
				// A non-blank header needs a second text row above the data, and it is only drawn
				// when hex is shown. This is why the height is 2.1 character heights instead of
				// 1.1. The same rule is repeated in ShowHexData and TextFont.
				if(_ShowHexData && !string.IsNullOrEmpty(_header != null ? _header.Trim() : _header))
					_topMargin = _charSize.Height*2.1f;
				else
					_topMargin = _charSize.Height*1.1f;

				if(_autoBytesPerLine)
					_AutoBytesPerLineUpdate();

				RequestRefresh(); 
				// The context menu is rebuilt so the View HEX and View Ascii check marks match the
				// current state.
				MenuCreateAndAdd();
			}
		}

		/// <summary>
		/// Gets or sets the color used as selection color.
		/// Also makes a pale version to be used when displaying the other part of the selection.
		/// </summary>
		public Color SelectionColor {
			get { return _SelectionColor; }
			set {
				_SelectionColor = value;
				// New brushes are created on each set. The old ones are not disposed here.
				_SelectionBrush = new SolidBrush(_SelectionColor);
				// LightLight gives the pale tone used to mark the same bytes in the column that is
				// not selected, and to fill the header band.
				_SelectionPaleBrush = new SolidBrush(ControlPaint.LightLight(_SelectionColor));
			}
		}

		/// <summary>
		/// Gets or sets the text color used in the selected text
		/// </summary>
		public Color SelectionTextColor {
			get { return _SelectionTextColor; }
			set {
				_SelectionTextColor = value;
				_SelectionTextBrush = new SolidBrush(_SelectionTextColor);
			}
		}

		/// <summary>
		/// Gets or sets whether the view will display the line numbers collumn on the left.
		/// </summary>
		public bool ShowLineNumber {
			get { return _ShowLineNumber; }
			set { 
				if(value != _ShowLineNumber)
				{
					_ShowLineNumber = value;
					if(_autoBytesPerLine)
						_AutoBytesPerLineUpdate();
					RequestRefresh();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the view will display Hexadecimal Data.
		/// </summary>
		public bool ShowHexData {
			get { return _ShowHexData; }
			set { 
				if(value != _ShowHexData)
				{
					_ShowHexData = value;
					if(_ShowHexData && !string.IsNullOrEmpty(_header != null ? _header.Trim() : _header))
						_topMargin = _charSize.Height*2.1f;
					else
						_topMargin = _charSize.Height*1.1f;
					
					//Fix the selection in case we are selecting on hex while hiding hex data
					if(!_ShowHexData && _selectionType == SelectionType.Hex)
						_selectionType = SelectionType.Text;

					if(_autoBytesPerLine)
						_AutoBytesPerLineUpdate();
					RequestRefresh();
					MenuCreateAndAdd();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the view will display the ASCII ( text ) data.
		/// </summary>
		public bool ShowTextData {
			get { return _ShowTextData; }
			set { 
				if(value != _ShowTextData)
				{
					_ShowTextData = value;
					//Fix the selection in case we are selecting on text while hiding the text data
					if(!_ShowTextData && _selectionType == SelectionType.Text)
						_selectionType = SelectionType.Hex;

					if(_autoBytesPerLine)
						_AutoBytesPerLineUpdate();
					RequestRefresh();
					MenuCreateAndAdd();
				}
			}
		}

		/// <summary>
		/// Gets or sets the background color
		/// </summary>
		public new Color BackColor {
			get { return base.BackColor; }
			set { 
				base.BackColor = value; 
				RequestRefresh();
			}
		}

		/// <summary>
		/// Gets or sets the amount of data to show in each line,
		/// ignored if AutoBytesPerLine is set to true.
		/// </summary>
		public int BytesPerLine {
			get { return _bytesPerLine;  }
			set {
				// The value is ignored while AutoBytesPerLine is on, since the width fit would
				// override it on the next resize.
				if(value > 0 && value != _bytesPerLine && !_autoBytesPerLine)
				{
					_bytesPerLine = value;
					_ScrollUpdate();
					RequestRefresh();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether we will always adjust the $BytesPerLine to fit the view width
		/// </summary>
		public bool AutoBytesPerLine {
			get { return _autoBytesPerLine; }
			set { 
				if(value != _autoBytesPerLine)
				{
					_autoBytesPerLine = value;
					_AutoBytesPerLineUpdate();
					RequestRefresh();
				}
			}
		}

		/// <summary>
		/// Gets or sets the class that acts as the provider of the data to display.
		/// </summary>
		public AbstractDataProvider DataProvider{
			get { return _DataProvider; }
			set{ 
				if(value != _DataProvider){
					if (_DataProvider != null) {
						//Unregister from old event
						_DataProvider.DataHasChanged -= _DataProvider_DataHasChanged;
					}
					_DataProvider = value;
					if (_DataProvider != null) {
						_DataProvider.DataHasChanged += _DataProvider_DataHasChanged;
					}
					//Ask for refresh
					_DataProvider_DataHasChanged(0, 0);
				}
			}
		}
		#endregion

		/// <summary>
		/// Gets or sets the color of the line numbers
		/// </summary>
		public Color LineNumberColor {
			get { return _lineColor; }
			set {
				_lineColor = value;
				_LineBrush = new SolidBrush(_lineColor);
				// An alpha of 30 gives a faint tint of the same color behind the column.
				_LineBackBrush = new SolidBrush(Color.FromArgb(30,_lineColor));
				RequestRefresh();

			}
		}

		/// <summary>
		/// Gets or sets the color of the hex data
		/// </summary>
		public Color HexDataColor {
			get { return _dataColor; }
			set {
				_dataColor = value;
				_DataBrush = new SolidBrush(_dataColor);
				_DataBackBrush = new SolidBrush(Color.FromArgb(30,_dataColor));
			}
		}

		/// <summary>
		/// Gets or sets the color of the text data (ascii conversion)
		/// </summary>
		public Color TextColor {
			get { return _textColor; }
			set {
				_textColor = value;
				_TextBrush = new SolidBrush(_textColor);
				_TextBackBrush = new SolidBrush(Color.FromArgb(30, _textColor));
			}
		}

		#region Color configurations, can be used to fine tune behaviour
		/// <summary>
		/// The color changes of each separate object can be enabled/disabled
		/// </summary>
		public bool ShowLineNumberBackground{get;set;}

		/// <summary>
		/// The color changes of each separate object can be enabled/disabled
		/// </summary>
		public bool ShowHexDataBackground{get;set;}

		/// <summary>
		/// The color changes of each separate object can be enabled/disabled
		/// </summary>
		public bool ShowTextBackground{get;set;}

		/// <summary>
		/// Gets or sets the font used for the text drawing.
		/// </summary>
		public Font TextFont {
			get { return _Font; }
			set {
				_Font = value;
				_strFormat = new StringFormat(StringFormat.GenericTypographic);
				_strFormat.FormatFlags = StringFormatFlags.MeasureTrailingSpaces; //This is to ensure spaces also get measured.
				//Calculate the size of a character taking into account the font. This will be used on the calculations.
				using(Graphics g = CreateGraphics())
					_charSize = g.MeasureString("A", _Font, 100, _strFormat);
				
				//Calculate the size of the margin
				_margin = (int)(_charSize.Width*2.5);

				if(_ShowHexData && !string.IsNullOrEmpty(_header != null ? _header.Trim() : _header))
					_topMargin = _charSize.Height*2.1f;
				else
					_topMargin = _charSize.Height*1.1f;
				
				RequestRefresh();
			}
		}
		#endregion


		#region Private Variables
		/// <summary>
		/// Handle requests for refreshing, so we don't have a lot of them in a short time
		/// </summary>
		DateTime lastRefresh = DateTime.Now;
		/// <summary>
		/// The timer is created enabled and fires every 20 ms even with no pending request. The
		/// Tick handler stops it after its first repaint.
		/// </summary>
		Timer refreshTimer = new Timer{Interval = 20, Enabled = true};
		
		/// <summary>
		/// Data Provider from which to retrieve the data to display
		/// </summary>
		AbstractDataProvider _DataProvider;

		#region Font and related variables
		/// <summary>
		/// Gets or sets the font
		/// </summary>
		Font _Font;
		string _header;

		Color _SelectionColor;
		Color _SelectionTextColor;
		SolidBrush _SelectionBrush;
		SolidBrush _SelectionPaleBrush;
		SolidBrush _SelectionTextBrush;

		Color _lineColor;
		Color _dataColor;
		Color _textColor;
		SolidBrush _LineBrush;
		SolidBrush _LineBackBrush;
		SolidBrush _DataBrush;
		SolidBrush _DataBackBrush;
		SolidBrush _TextBrush;
		SolidBrush _TextBackBrush;
		#endregion

		/// <summary>
		/// The text format used to draw strings.
		/// </summary>
		StringFormat _strFormat;
		/// <summary>
		/// The size of the char used to display data
		/// </summary>
		SizeF _charSize;
		VScrollBar _vScrollBar;

		#region View properties
		/// <summary>
		/// Show the line numbers
		/// </summary>
		bool _ShowLineNumber = true; 
		/// <summary>
		/// Display Hex Data
		/// </summary>
		bool _ShowHexData =true; 
		/// <summary>
		/// Display Textual data
		/// </summary>
		bool _ShowTextData = true;
		#endregion

		#region Scroll Area Variables
		/// <summary>
		/// How many lines are currently viewable in the window
		/// </summary>
		int _linesViewable;
		/// <summary>
		/// How many lines of data exist in total
		/// </summary>
		int _linesTotal;
		/// <summary>
		/// Currently scroll starts at the specified line
		/// </summary>
		int _startLine;
		#endregion

		#region Scroll Area Properties
		/// <summary>
		/// Line length in bytes.
		/// </summary>
		int _bytesPerLine=8;
		/// <summary>
		/// If set to true, will always adjust BytesPerLine based on its client area rectangle
		/// </summary>
		bool _autoBytesPerLine;
		/// <summary>
		/// Lines are always numerated, this specifies how many digits will be used
		/// </summary>
		int _lineNoDigits;
		#endregion

		#region Paint Properties
		/// <summary>
		/// The amount of space between the line numbers, data and text
		/// </summary>
		int _margin;
		/// <summary>
		/// The rectangle from each the drawing will start, if negative, everything will be clipped
		/// </summary>
		float _topMargin;
		/// <summary>
		/// General paddings
		/// </summary>
		const int _dMargin = 2;
		#endregion

		#region copy/selection
		enum SelectionType{
			Hex,
			Text,
			None
		}

		SelectionType _selectionType = SelectionType.None;
		int _selectionIndexStart = -1;
		int _selectionIndexEnd = -1;
		/// <summary>
		/// Used when selecting data (mousedown possibly) to store the start of the selection up until the end is known (or is this necessary?)
		/// </summary>
		int _selectionAuxStart;
		#endregion

		#region Menu
		enum MenuComandType{
			Copy, 
			CopyHEX, CopyASCII, CopyFile, 
			SelectAll, 
			SelectNone, 
			SwitchSelection, 
			ViewHex,
			ViewText}

		ContextMenu _embeddedContextMenu;
		#endregion
		#endregion

		private static class ByteConverter
		{
			public static string toHex(byte value)
			{
				return value.ToString("X2");
			}

			public static string toHex(byte[] bytes)
			{
				return BitConverter.ToString(bytes).Replace("-"," ");
			}

			public static string toHex(byte[] bytes, int startIndex, int count)
			{
				return BitConverter.ToString(bytes, startIndex, count).Replace("-"," ");
			}

			public static char toChar(byte b)
			{
				// Control bytes, DEL and 128..159 are shown as a bullet. Every byte then takes
				// exactly one cell and draws as something visible.
				if( b >31 && b<=126 || b>=160)
					return (char)b;
				else
					return '•';
			}
		}
		


		#region Event handling
		/// <summary>
		/// Handle requests for refreshing, so we don't have a lot of them in a short time
		/// </summary>
		void RequestRefresh()
		{
			// Refreshes closer together than 20 ms are folded into one. The timer is restarted on
			// each request, so a burst ends with a single delayed repaint.
			if((DateTime.Now-lastRefresh).TotalMilliseconds > 20){
				lastRefresh = DateTime.Now;
				Refresh();//just refresh now
			}else{
				// Stop followed by Start restarts the 20 ms interval. Repeated requests keep
				// delaying the tick until they stop coming.
				refreshTimer.Stop();
				refreshTimer.Start();//delay the refresh
			}
		}

		void refreshTimer_Tick(object sender, EventArgs e)
		{
			refreshTimer.Stop();
			lastRefresh = DateTime.Now;
			Refresh();
		}

		protected override void OnKeyDown (KeyEventArgs e)
		{
			base.OnKeyDown (e);
			if(e.Control)
			{
				switch(e.KeyCode){
					case Keys.C :
						DoCommand(MenuComandType.Copy); break;    
					case Keys.H :
						DoCommand(MenuComandType.CopyHEX); break;      
					case Keys.T :
						DoCommand(MenuComandType.CopyASCII);break;	    
					case Keys.S : 
						DoCommand(MenuComandType.CopyFile); break;      
					case Keys.A :
						DoCommand(MenuComandType.SelectAll); break;     
				}
			}

		}

		#region Menu

		/// <summary>
		/// Request a menu command to be performed.
		/// </summary>
		/// <param name="cmd"></param>
		void DoCommand(MenuComandType cmd)
		{
			switch(cmd)
			{
				case MenuComandType.Copy://Copy with preferred format
				{
					if(_selectionType == SelectionType.None)
						break;
					if(_selectionType == SelectionType.Hex)
					{
						Clipboard.SetText(this.SelectGetHexTextFromSelection(), TextDataFormat.Text);
					}else if(_selectionType == SelectionType.Text){
						Clipboard.SetText(this.SelectGetTextFromSelection(), TextDataFormat.Text);
					}
					break;
				}
				case MenuComandType.CopyASCII:
				{ 
					if(_selectionType == SelectionType.None)
						break;
					Clipboard.SetText(this.SelectGetTextFromSelection(), TextDataFormat.Text);
					break;
				}
				case MenuComandType.CopyHEX:
				{
					if(_selectionType == SelectionType.None)
						break;
					Clipboard.SetText(this.SelectGetHexTextFromSelection(), TextDataFormat.Text);
					break;
				}
				case MenuComandType.CopyFile:
				{
					if(this._selectionType != SelectionType.None)
					{
						string filename = SelectMakeFileFromSelection();
						Clipboard.SetFileDropList(new StringCollection(){filename});
					}
					break;
				}
				case MenuComandType.SelectAll:
				{
					//Check if there's anything to select
					if(_DataProvider == null || _DataProvider.GetLength() == 0)
						break;

					this.SelectMakeSelection(0, (_DataProvider.GetLength() - 1), _ShowHexData ? SelectionType.Hex : SelectionType.Text);
					break;
				}
				case MenuComandType.SelectNone:
				{
					SelectNone();
					break;
				}
				case MenuComandType.SwitchSelection:
				{
					if(_selectionType == SelectionType.Hex)
					{
						_selectionType = SelectionType.Text;
						RequestRefresh();
					}else if(_selectionType == SelectionType.Text)
					{
						_selectionType = SelectionType.Hex;
						RequestRefresh();
					}
					break;
				}
			}
		}

		void MenuItemClick(object sender, EventArgs e)
		{
			MenuComandType cmd = (MenuComandType)(sender as MenuItem).Tag;
			switch(cmd)
			{
				// Hiding one view re-enables the other when both would end up hidden. At least one
				// data column always stays visible.
				case MenuComandType.ViewHex: {this.ShowHexData = !this.ShowHexData; if(!ShowHexData && !ShowTextData){ ShowTextData = true; }	 this.MenuCreateAndAdd(); break;}
				case MenuComandType.ViewText: {this.ShowTextData = !this.ShowTextData; if(!ShowHexData && !ShowTextData){ ShowHexData = true; } this.MenuCreateAndAdd(); break;}
				default:
					DoCommand(cmd);
					break;
			}
		}

		void MenuCreateAndAdd()
		{
			if(_embeddedContextMenu != null)
				_embeddedContextMenu.Dispose();
			_embeddedContextMenu = new ContextMenu();
			//Write commands
			_embeddedContextMenu.MenuItems.Add(new MenuItem("Copy",new EventHandler(MenuItemClick), Shortcut.CtrlC){Tag = MenuComandType.Copy});
			_embeddedContextMenu.MenuItems.Add(new MenuItem("Copy HEX",new EventHandler(MenuItemClick), Shortcut.CtrlH){Tag = MenuComandType.CopyHEX});
			_embeddedContextMenu.MenuItems.Add(new MenuItem("Copy ASCII",new EventHandler(MenuItemClick), Shortcut.CtrlT){Tag = MenuComandType.CopyASCII});
			_embeddedContextMenu.MenuItems.Add(new MenuItem("Copy as File",new EventHandler(MenuItemClick), Shortcut.CtrlS){Tag = MenuComandType.CopyFile});

			_embeddedContextMenu.MenuItems.Add(new MenuItem("-"));

			_embeddedContextMenu.MenuItems.Add(new MenuItem("Select All",new EventHandler(MenuItemClick), Shortcut.CtrlA){Tag = MenuComandType.SelectAll});
			_embeddedContextMenu.MenuItems.Add(new MenuItem("Select None",new EventHandler(MenuItemClick)){Tag = MenuComandType.SelectNone});
			_embeddedContextMenu.MenuItems.Add(new MenuItem("Switch Selection type",new EventHandler(MenuItemClick)){
				    Tag = MenuComandType.SwitchSelection});

			_embeddedContextMenu.MenuItems.Add(new MenuItem("-"));

			//Write options
			_embeddedContextMenu.MenuItems.Add(new MenuItem("View HEX",new EventHandler(MenuItemClick)){Tag = MenuComandType.ViewHex, Checked = ShowHexData });
			_embeddedContextMenu.MenuItems.Add(new MenuItem("View Ascii",new EventHandler(MenuItemClick)){Tag = MenuComandType.ViewText, Checked = ShowTextData});
		}
		#endregion


		#region Selection

		/// <summary>
		/// Converts coordinates (x,y) which exist in the control, into it's data index
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="type">Optionally it can be chosen which selection type we are forcing ( used when using mouse drag )</param>
		/// <param name="forceType">Ignore the type selection, can be used to force selection type</param>
		/// <returns></returns>
		int GetByteIndexFromCoord(int x, int y, ref SelectionType type, bool forceType)
		{
			// The type is reset here so that a failed lookup leaves the caller with
			// SelectionType.None.
			if(!forceType)
				type = SelectionType.None;

			if(this._DataProvider == null)
				return -1;

			int length = _DataProvider.GetLength();
			if(length == 0) //No data = no selection
				return -1;

			// Rows are counted from the top of the data area, below the header band. A point
			// inside the header gives a negative row, which the free click path rejects and the
			// drag path lets clamp to the first data byte.
			int lineNo = (int)Math.Floor((y - _dMargin - _topMargin) / _charSize.Height);

			double fromStart = x - _dMargin;
			if(_ShowLineNumber)
				fromStart -= (_charSize.Width*_lineNoDigits + _margin);

			int bytePosition=0;
			//This means we are clicking in one of the areas
			if(forceType)
			{
				if(type == SelectionType.Hex) //Clicking on Hex area
				{
					if(fromStart < 0.0f)
						fromStart = 0;
					// Each hex byte takes three character cells, two digits and a space. With an 8
					// pixel cell, x = 50 past the line numbers gives floor(50 / 24) = byte 2.
					bytePosition = (int)Math.Floor(fromStart / (3 * _charSize.Width)); //Make sure its Hex data
					if(bytePosition >= this._bytesPerLine)
						bytePosition = this._bytesPerLine - 1;
				}
				else if(type == SelectionType.Text) //Clicking on Text area
				{
					if(_ShowHexData)
						fromStart = fromStart - _margin - (_charSize.Width * (this._bytesPerLine * 3 - 1)); //Ignore hex data

					if(fromStart < 0.0f)
						fromStart = 0;
					bytePosition = (int)Math.Floor(fromStart / (1 * _charSize.Width));
					if(bytePosition >= this._bytesPerLine)
						bytePosition = this._bytesPerLine - 1;
				}
			}else
			{
				//Check if it's possible to be negative points
				if(lineNo < 0)
					return -1;
				if(fromStart < 0.0)
					return -1;

				bytePosition = (int)Math.Floor(fromStart / (3 * _charSize.Width));
				// A point past the last hex byte, or any point when hex is hidden, is read as a
				// text cell. The hex-area check runs first, so the hex column wins wherever the
				// two could overlap.
				if((bytePosition >= this._bytesPerLine || !_ShowHexData) && _ShowTextData)
				{
					if(_ShowHexData)
						fromStart = fromStart - _margin - (_charSize.Width * (this._bytesPerLine * 3 - 1)); //Ignore hex data
					//Check if the x is negative point
					if(fromStart < 0.0f)
						return -1;

					bytePosition = (int)Math.Floor(fromStart / (1 * _charSize.Width)); 
					if(bytePosition >= this._bytesPerLine)
						return -1;

					type = SelectionType.Text;
				}else
				{
					// With the text column hidden, a point past the last hex byte is pulled back to
					// the last byte of its line.
					bytePosition = Math.Min(bytePosition, this._bytesPerLine - 1);
					type = SelectionType.Hex;
				}
			}
			//The range of byte position can stay the same

			//Add line position to byte position
			int position = _startLine*_bytesPerLine + lineNo*_bytesPerLine + bytePosition;
			//Make sure the position is valid
			position = Math.Min(Math.Max(0, position), length-1);

			return position;
		}

		void SelectNone()
		{
			this._selectionIndexEnd = this._selectionIndexStart = -1;
			this._selectionType = SelectionType.None;
			RequestRefresh();
		}

		void SelectMakeSelection(int i1, int i2, SelectionType type)
		{
			// Indexes are stored ordered, so start <= end always holds after this. A repeat call
			// with the same range and type does not trigger a redraw.
			int start = Math.Min(i1, i2);
			int end = Math.Max(i1, i2);
			if(start != this._selectionIndexStart || end != this._selectionIndexEnd || type != this._selectionType)
			{
				this._selectionIndexStart = start;
				this._selectionIndexEnd = end;
				this._selectionType = type;
				RequestRefresh();
			}
		}

		bool SelectIsIndexSelected(int index)
		{
			return SelectIsIndexRangeSelected(index, index);
		}

		bool SelectIsIndexRangeSelected(int start, int end)
		{
			//From start to end
			if(start >= this._selectionIndexStart && end <= this._selectionIndexEnd)
				return true;
			//From end to start
			if(start >= this._selectionIndexEnd && end <= this._selectionIndexStart)
				return true;

			return false;
		}

		/// <summary>
		/// Check if the selection is still valid (ex: Deleting data will make it invalid).
		/// </summary>
		void SelectCheckIfIndexesAreValid()
		{
			if(this._selectionType != SelectionType.None)
			{
				if(_DataProvider == null || _DataProvider.GetLength() == 0)
				{
					SelectNone();
					return;
				}

				int length = _DataProvider.GetLength();
				// If the data shrank below the start index, the whole selection is dropped.
				// Otherwise only the end is pulled back to the last valid byte, which keeps start
				// <= end.
				if(this._selectionIndexStart >= length) //A big amount of data could have been removed.
				{
					SelectNone();
					return;
				}

				//We know we have at least one character, the range is Index<Length so we'll adjust it to never got over that threshold.
				this._selectionIndexEnd = Math.Min(_selectionIndexEnd, length-1);
			}
		}
		

		/// <summary>
		/// Returns a string with the Hex text correspondent to the selection.
		/// </summary>
		/// <returns></returns>
		string SelectGetHexTextFromSelection()
		{
			if(this._selectionType == SelectionType.None)
				return "";

			// The count is inclusive of both ends. A selection of 4..7 reads 4 bytes.
			var bytes = this.DataProvider.ReadBytes(this._selectionIndexStart, this._selectionIndexEnd-this._selectionIndexStart +1);

			//Format the bytes in HEX
			string hexData = "";
			for(int i=0; i<bytes.Length; i++)
			{
				hexData +=  ByteConverter.toHex(bytes[i]) + (i == bytes.Length-1 ? "":" ");
			}
			return hexData;
		}

		string SelectGetTextFromSelection()
		{
			if(this._selectionType == SelectionType.None)
				return "";

			var bytes = this.DataProvider.ReadBytes(this._selectionIndexStart, this._selectionIndexEnd-this._selectionIndexStart +1);

			// ASCIIEncoding turns bytes above 127 into '?'. The copied text can therefore differ
			// from the text column, which shows bytes from 160 upward as characters.
			return new ASCIIEncoding().GetString(bytes);
		}

		/// <summary>
		/// Returns the path to a temp file with the contents of the selection
		/// </summary>
		string SelectMakeFileFromSelection()
		{
			// The file name carries only seconds, so two copies within the same second go to the
			// same path. File.Create overwrites an existing file.
			string filepath = Path.Combine(Path.GetTempPath(), "Clipboard_"+DateTime.Now.ToString("yyyy-MM-dd__HH-mm-ss")+".bin");
			FileStream fs = File.Create(filepath );

			var bytes = this.DataProvider.ReadBytes(this._selectionIndexStart, this._selectionIndexEnd-this._selectionIndexStart +1);

			fs.Write(bytes, 0, bytes.Length);
			fs.Close();

			return filepath;
		}
		#endregion

		#region Mouse Move / Down
		protected override void OnMouseDown (MouseEventArgs e)
		{
			base.OnMouseDown (e);
			if(e.Button == MouseButtons.Left)
			{
				SelectionType type = SelectionType.Hex;				
				int indexDown = GetByteIndexFromCoord(e.X, e.Y, ref type, false);
				if(indexDown == -1) //Selected outside valid data
				{
					SelectNone();
				}else{
					// The anchor is kept apart from the start and end indexes. SelectMakeSelection
					// stores them ordered, so a drag can pass back over the anchor without losing
					// it.
					this._selectionAuxStart = indexDown;
					SelectMakeSelection(indexDown, indexDown, type);
				}
			}else if(e.Button == MouseButtons.Right && e.X > _dMargin && e.Y > _dMargin)
			{
				if(e.X < (ClientRectangle.Width-_vScrollBar.Width))
				{
					if(e.Y < ClientRectangle.Height-_dMargin)
					{
						if(_DataProvider != null)
							_embeddedContextMenu.Show(this,new Point(e.X, e.Y));
					}
				}
			}
		}



		protected override void OnMouseMove (MouseEventArgs e)
		{
			base.OnMouseMove (e);
			if(e.Button == MouseButtons.Left)
			{
				if(this._selectionType != SelectionType.None)
				{
					// _selectionType is passed by ref with forceType true. The drag keeps the
					// column it started in, and only the end index moves.
					int indexUp = GetByteIndexFromCoord(e.X, e.Y, ref _selectionType, true);
					//Scroll if needed (makes selection easier)
					int indexLine= indexUp/_bytesPerLine;
					if(indexLine < _startLine)
						_vScrollBar.Value = indexLine;
					else if(indexLine > (_startLine+_linesViewable))
						_vScrollBar.Value = indexLine-_linesViewable+1;

					SelectMakeSelection(_selectionAuxStart, indexUp, _selectionType);
				}
			}
		}
		#endregion
		#endregion


		#region Methods to 'override' in extended classes
		/// <summary>
		/// This method is called by the $DataProvider when information has changed,
		/// it can be used to 'aumatically handle changes' when new data is to be shown.
		/// Realtime streaming buffers can use the auto-scrolling to show only the end of each line.
		/// </summary>
		/// <param name="position">Position where the data was changed</param>
		/// <param name="count">Amount of data changed</param>
		void _DataProvider_DataHasChanged(int position, int count)
		{
			//We might need to reevaluate the selection in cases when the data changed
			SelectCheckIfIndexesAreValid();

			if(this._DataProvider == null)
			{
				_linesTotal = 0;
				return;
			}

			_ScrollUpdate();
			if(this.AutoScrollToBottom)
				_ScrollToBottom();
			
			RequestRefresh();
		}

		/// <summary>
		/// If enabled, will automatically keep the scroll bottom/end-of-list when more data becomes available.
		/// Usefull for realtime streaming data.
		/// </summary>
		public bool AutoScrollToBottom { get; set; }
		#endregion

		#region Initialization and Initial Configuration
		/// <summary>
		/// Default constructor
		/// </summary>
		public DataViewer()
		{
			InitializeComponent();

			/* Options, minor stuff program should define on ocnstruction */
			this.TextColor = Color.LightGreen;
			this.HexDataColor = Color.Tomato;
			this.LineNumberColor = Color.RoyalBlue;
			this.SelectionColor = Color.DarkSlateGray;
			this.SelectionTextColor = Color.White;

			this.ShowLineNumberBackground = true;
			this.ShowTextBackground = this.ShowHexDataBackground = false;
			this.TextFont = new Font("Lucida Console", 9, FontStyle.Regular, GraphicsUnit.Point, 0);

			//Drawing configuration
			SetStyle(ControlStyles.UserPaint | ControlStyles.UserMouse | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			
			_vScrollBar = new VScrollBar();
			_vScrollBar.ValueChanged += new EventHandler(_vScrollBar_ValueChanged);
			this.Controls.Add(_vScrollBar);
			
			
			//Initiate UI
			MenuCreateAndAdd();

			//Timer used to fire redraw
			refreshTimer.Tick += new EventHandler(refreshTimer_Tick);
		}
		#endregion
		#region Utilities
		/// <summary>
		/// Returns the width needed to display the given amount of bytes per line.
		/// </summary>
		/// <param name="bytesPerLine"></param>
		/// <returns></returns>
		float _NeededWidth(int bytesPerLine)
		{
			float neededWidth = 0;
			if(_ShowLineNumber)
				neededWidth += _charSize.Width*_lineNoDigits + _margin;
			if(_ShowHexData)
				neededWidth += _margin + (bytesPerLine*3 -1) * _charSize.Width;
			if(_ShowTextData)
				neededWidth += bytesPerLine * _charSize.Width;

			return neededWidth;
		}

		void _AutoBytesPerLineUpdate()
		{
			float maxW = this.ClientRectangle.Width - _vScrollBar.Width - _dMargin * 2;
			// This searches down from 512 for the largest count whose layout is strictly narrower
			// than the area. If none fits, the previous _bytesPerLine is kept.
			for(int i=512; i>0; i--)
			{
				if(_NeededWidth(i) < maxW)
				{
					this._bytesPerLine = i;
					break;
				}
			}
			_ScrollUpdate();
		}

		void _ScrollToBottom()
		{
			//When enable, scroll all the way to the bottom
			if(_vScrollBar.Enabled)
				_vScrollBar.Value = _vScrollBar.Maximum - _vScrollBar.LargeChange+1;
			else
				_vScrollBar.Value = 0;
		}

		/// <summary>
		/// Update the internal variables to match the scrollbar properties
		/// </summary>
		void _ScrollUpdate()
		{
			//Number of lines
			if(this._DataProvider != null)
				_linesTotal = (int)Math.Ceiling(((float)DataProvider.GetLength() / (float)BytesPerLine));
			else
				_linesTotal = 0;

			//Number of line no digits needed, plus new lines fit
			int lines=_linesTotal;
			_lineNoDigits=0;
			// This counts decimal digits. 0 lines gives 0 digits, so the line number column has no
			// width when there is no data.
			while(lines != 0)
			{
				lines /= 10;
				_lineNoDigits++;
			}

			//Configure scrollbar
			_vScrollBar.Location = new Point(ClientRectangle.Right - _vScrollBar.Width - _dMargin, ClientRectangle.Y + _dMargin);
			_vScrollBar.Size = new System.Drawing.Size(_vScrollBar.Width, ClientRectangle.Height - _dMargin*2);

			//Calculate number of lines viewable in the window
			_linesViewable = (int)Math.Floor((ClientRectangle.Height - _dMargin*2 - this._topMargin)/ _charSize.Height);

			//Check if the number of lines we are drawing is correct
			int lines2Draw = Math.Min(_startLine+_linesViewable, _linesTotal) - _startLine;

			_vScrollBar.Minimum= 0;
			// max is how many lines can scroll off the top. A negative value means everything
			// fits.
			int max = this._linesTotal - _linesViewable;

			// Setting Value before Maximum is updated throws if _startLine is outside the current
			// Minimum..Maximum range.
			_vScrollBar.Value = _startLine; //just so the needed change won't draw an extra line in the bottom
			//Aditional lines of data
			if(max >= 0)
			{
					_vScrollBar.Enabled = true;
					//We need to add the size of the scroll bar to max, just so we can get the bar 
					//to box to all the available space we have to scroll, 
					//so Max really means the available number of lines we should be able to scroll(see? :) )
					_vScrollBar.Maximum = max + _vScrollBar.LargeChange-1; 
					// When the view shows fewer lines than it has room for, it was scrolled past
					// the end, for example after a resize or a larger BytesPerLine. It is pinned
					// to the bottom.
					if(lines2Draw < _linesViewable) //We can't show all the needed lines, so we need to adjust the scroll bar to the end
						_ScrollToBottom();
			}
			//All lines fit in viewer space, so no scrolling needed
			else{
				_startLine = 0;
				_vScrollBar.Value = _startLine;
				_vScrollBar.Enabled = false;
			}
		}
		#endregion

		#region Event Handling
		void _vScrollBar_ValueChanged(object sender, EventArgs e)
		{
			this._startLine = this._vScrollBar.Value;
			RequestRefresh();
		}

		#endregion
		#region Drawing
		/// <summary>
		/// Called to draw the Line Number part of the control
		/// </summary>
		/// <param name="g"></param>
		/// <param name="offX"></param>
		/// <param name="offY"></param>
		/// <param name="startLine"></param>
		/// <param name="maxChars">At least this number of chars will be written, filling the remainder with 0 to ensure this minimum</param>
		void DrawLineNumbers(Graphics g, float offX, float offY,  int startLine, int maxChars, out float right)
		{
			float y = offY;
			float width = maxChars*_charSize.Width;
			float height = this.ClientRectangle.Height;

			string format = new String('0', maxChars);

			if(this.ShowLineNumberBackground)
				g.FillRectangle(this._LineBackBrush, offX, offY, width, height);

			int maxDivisor = (int)Math.Pow(10, _lineNoDigits);

			// This loop stops only when i reaches _linesTotal. It does not stop at the bottom edge
			// of the control.
			for(int i=startLine; i != _linesTotal; i++)
			{
				// The modulus keeps the printed number within _lineNoDigits digits, and the format
				// string pads it with zeros to that width.
				g.DrawString((i%maxDivisor).ToString(format), this._Font, this._LineBrush,offX,y,this._strFormat);
				y += _charSize.Height;
			}
			right = offX + width;
		}

		/// <summary>
		/// Draws the Hex part of the data, with the line size of bytesPerLine
		/// </summary>
		/// <param name="g">Graphics handler</param>
		/// <param name="offX">Drawing horizontal start</param>
		/// <param name="offY">Drawing vertical start</param>
		/// <param name="startLine">Line number where the drawing will start (inclusive)</param>
		/// <param name="bytesPerLine">Amount of bytes displayed in each line</param>
		/// <param name="right">Horizontal line absolute coordinate (offX+width)</param>
		void DrawLineData(Graphics g, float offX, float offY,  int startLine, int bytesPerLine, out float right)
		{
			float width = (bytesPerLine * 3 -1)*_charSize.Width;
			float height = this.ClientRectangle.Height;
			right = offX + width;

			if(this.ShowHexDataBackground)
				g.FillRectangle(this._DataBackBrush, offX, offY, width, height);

			float y = offY;
			for(int linePos = startLine; true; linePos++)
			{
				int index = (linePos*bytesPerLine);
				//Convert bytes to HEX
				var bytes = _DataProvider.ReadBytes(index, bytesPerLine);
				// A null result from ReadBytes marks the end of data and ends the drawing loop.
				if (bytes == null) {
					break;
				}
				for(int i=0; i< bytes.Length; i++)
				{
					string hex = ByteConverter.toHex(bytes[i]);
					float x = offX + _charSize.Width *i*3;
					// A selected byte is drawn solid in the active column and pale in the other,
					// so the same range shows in both columns.
					if(SelectIsIndexSelected(index))
					{
						if(_selectionType == SelectionType.Hex)
							g.FillRectangle(this._SelectionBrush, x - (_charSize.Width/2.0f), y, _charSize.Width*hex.Length + _charSize.Width, _charSize.Height);
						else 
							g.FillRectangle(this._SelectionPaleBrush, x - (_charSize.Width/2.0f), y, _charSize.Width*hex.Length + _charSize.Width, _charSize.Height);

						g.DrawString(hex, this._Font, this._SelectionTextBrush, x,y, this._strFormat);
					}else
						g.DrawString(hex, this._Font, this._DataBrush, x,y, this._strFormat);

					index++;
				}
				y += _charSize.Height;

				//Check if we are at the last drawable line
				if(y > this.ClientRectangle.Height)
					break;
			}
		}


		/// <summary>
		/// Draws the Ascii part of the data, with the line size of bytesPerLine
		/// </summary>
		/// <param name="g">Graphics handler</param>
		/// <param name="offX">Drawing horizontal start</param>
		/// <param name="offY">Drawing vertical start</param>
		/// <param name="startLine">Line number where the drawing will start (inclusive)</param>
		/// <param name="bytesPerLine">Amount of bytes displayed in each line</param>
		/// <param name="right">Horizontal line absolute coordinate (offX+width)</param>
		void DrawTextData(Graphics g, float offX, float offY,  int startLine, int bytesPerLine, out float right)
		{
			float width = bytesPerLine*_charSize.Width;
			float height = this.ClientRectangle.Height;
			right = offX + width;

			if(this.ShowTextBackground)
				g.FillRectangle(this._TextBackBrush, offX, offY, width, height);

			float y = offY;
			for(int linePos = startLine; true; linePos++)
			{
				int index = (linePos*bytesPerLine);
				var bytes = _DataProvider.ReadBytes(index, bytesPerLine);
				if (bytes == null) {
					break;
				}
				for(int i=0; i< bytes.Length; i++)
				{
					float x = offX+ i *_charSize.Width;
					var ch = ByteConverter.toChar(bytes[i]).ToString();
					if(SelectIsIndexSelected(index))
					{
						if(_selectionType == SelectionType.Text)
							g.FillRectangle(this._SelectionBrush, x, y, _charSize.Width, _charSize.Height);
						else
							g.FillRectangle(this._SelectionPaleBrush, x, y, _charSize.Width, _charSize.Height);
						g.DrawString(ch, this._Font, this._SelectionTextBrush, x,y, this._strFormat);

					}else
						g.DrawString(ch, this._Font, this._TextBrush, x,y, this._strFormat);

					index++;
				}

				y += _charSize.Height;

				//Check if we are at the last drawable line
				if(y > this.ClientRectangle.Height)
					break;
			}
		}
		#endregion

		#region Overrides
		protected override void OnResize (EventArgs e)
		{
			base.OnResize (e);
			// Under Mono the handle that TextFont creates in the constructor raises a resize
			// before the scroll bar exists; the layout is done once it does.
			if(_vScrollBar == null)
				return;
			if(_autoBytesPerLine)
				_AutoBytesPerLineUpdate();
			_ScrollUpdate();
			RequestRefresh();
		}

		protected override void OnPaintBackground (PaintEventArgs e)
		{
			if(TextBoxRenderer.IsSupported)
			{
				VisualStyleElement state = VisualStyleElement.TextBox.TextEdit.Normal;
				var backColor = BackColor;
				if(Enabled){
					// An enabled control always uses the Focused look, whatever its actual focus.
					state = VisualStyleElement.TextBox.TextEdit.Focused;
				}else{
					state = VisualStyleElement.TextBox.TextEdit.Disabled;
				}
				VisualStyleRenderer r = new VisualStyleRenderer(state);
				r.DrawBackground(e.Graphics, this.ClientRectangle);
				Rectangle rc = r.GetBackgroundContentRectangle(e.Graphics, this.ClientRectangle);
				// The themed frame is kept, and only its content area is filled with BackColor.
				using(SolidBrush brush = new SolidBrush(backColor))
					e.Graphics.FillRectangle(brush, rc);

			}else{
				using(SolidBrush brush = new SolidBrush(BackColor))
					e.Graphics.FillRectangle(brush,ClientRectangle);
				ControlPaint.DrawBorder3D(e.Graphics, this.ClientRectangle, Border3DStyle.Sunken);
			}
		}

		System.ComponentModel.IContainer components;

		protected override void OnPaint (PaintEventArgs pe)
		{
			base.OnPaint (pe);

			// Drawing is clipped to the inner area so the themed border painted in
			// OnPaintBackground stays visible.
			using(Region clip = new Region(new Rectangle(ClientRectangle.X + _dMargin, ClientRectangle.Y + _dMargin, ClientRectangle.Width - _dMargin*2, ClientRectangle.Height - _dMargin*2)))
				pe.Graphics.Clip = clip;
			float xLeft = 0;

			//Header Row
			pe.Graphics.FillRectangle(this._SelectionPaleBrush, _dMargin, _dMargin, ClientRectangle.Width - _dMargin*2, _topMargin);
			if(!string.IsNullOrEmpty(_header != null ? _header.Trim() : _header))
			{
				pe.Graphics.DrawString(_header, this._Font, this._SelectionTextBrush,0,_dMargin);
			}

			//Draw line numbers
			if(this._ShowHexData)
			{
				//In between the _topMargin (the first line) draw the Hex position index numbers
				if(this._ShowLineNumber)
					xLeft = _lineNoDigits*_charSize.Width + _margin;

				for(int i=0; i<_bytesPerLine; i++)
				{
					pe.Graphics.DrawString(i.ToString("00"),this._Font, this._SelectionTextBrush,xLeft + i*3 * _charSize.Width, _dMargin + ((string.IsNullOrEmpty(_header != null ? _header.Trim() : _header))?0:_charSize.Height));
				}
				//We need to add an amount of extra space when clipping,  so the end of hex data is always seen
				if(_ShowTextData)
				{
					// The divider sits halfway into the margin between the hex and text columns.
					float rightClip = xLeft +  (_bytesPerLine*3 -0.5f) * this._charSize.Width + _margin/2.0f;
					using(Pen pen = new Pen(this._SelectionPaleBrush.Color))
						pe.Graphics.DrawLine(pen, rightClip, 0, rightClip, ClientRectangle.Height);
				}
			}

			if(this._DataProvider == null)
				return;
			
			#region Drawing categories
			float left, right;
			left = _dMargin;

			//Line numbers
			if(this._ShowLineNumber)
			{
				DrawLineNumbers(pe.Graphics, left, _dMargin + _topMargin, _startLine, _lineNoDigits, out right);
				left = right + this._margin;
			}
			//Text Hex
			if(this._ShowHexData)
			{
				DrawLineData(pe.Graphics, left, _dMargin + _topMargin, _startLine, _bytesPerLine, out right);
				left = right + this._margin;
			}
			//Text ascii
			if(this._ShowTextData)
			{
				DrawTextData(pe.Graphics, left, _dMargin + _topMargin, _startLine, _bytesPerLine, out right);
			}
			#endregion
		}

		protected override void OnMouseWheel (MouseEventArgs e)
		{
			base.OnMouseWheel (e);
			if(!this._vScrollBar.Enabled)
				return;

			if(e.Delta < 0)
			{
				//Scroll down
				int current = this._vScrollBar.Value;
				// The upper bound is the largest value the user can reach, Maximum - LargeChange +
				// 1, which matches _ScrollToBottom.
				int newValue = Math.Min((current+1), (_vScrollBar.Maximum-_vScrollBar.LargeChange +1));
				if(newValue != current)
					this._vScrollBar.Value = newValue;
			}else if(e.Delta > 0)
			{
				//Scroll Up
				int current = this._vScrollBar.Value;
				int newValue = Math.Max((current-1), 0);
				if(newValue != current)
					this._vScrollBar.Value = newValue;
			}
		}
		#endregion



		#region Component properties
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion
		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
