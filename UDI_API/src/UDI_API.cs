/*
 * Data shapes of a UDI labelling program, with the little logic they carry. Response wrappers pair
 * a status string with a description that is plain text, an account list, a product list or a
 * RootNode tree of ChildNode levels. PackageNode's detailList of PI codes drives its With* checks
 * and SolveUDI. SubmitRecord describes a run of Count UDIs whose serial ends in the counter
 * Variable, and SubmitListIter expands such runs one UDI per NextUDI call, keeping each run's
 * parsed pieces in its fields. StockRecord turns in and out dates into counts, and TagInfo and Tag
 * hold label layouts whose element kinds MetaData derives from Key.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace UDI_API {

	/// <summary>
	/// Status with a text description; the other Json wrappers keep status and type description as
	/// a list or a tree.
	/// </summary>
	class ResponseCode
	{
		public string status { set; get; }
		public string description { set; get; }
	}

	class AccountJson
	{
		public string status { set; get; }
		public List<Account> description { set; get; }
	}

	public class Account
	{
		public string id { set; get; }
		public string account { set; get; }
		public string rolecode { set; get; }
		public string password { set; get; }
		public string person { set; get; }
		public string title { set; get; }
		public string email { set; get; }
		public string email_verified_at { set; get; }
		public string phone { set; get; }
		public string authority { set; get; }
		public string available { set; get; }
		public string session_id { set; get; }
		public string created_at { set; get; }
		public string updated_at { set; get; }

	}

	class ProductListJson
	{
		public string status { set; get; }
		public List<Product> description { set; get; }
	}

	public class Product
	{
		public string PRODUCT_PK_UNITPACKAGE { set; get; }
		public string UOUUDI { set; get; }
		public string account { set; get; }
		public string PRODUCT_COMMON_NAME { set; get; }
		public string BRAND_NAME { set; get; }
		public string MODEL_NAME { set; get; }
		public string VERSION { set; get; }
		public string PRODUCT_NUMBER { set; get; }
		public string APPROVEDSTATUS { set; get; }
		public string APPROVEDBY { set; get; }
		public string created_at { set; get; }
		public string updated_at { set; get; }
	}


	class ProductDetailJson
	{
		public string status { set; get; }
		public RootNode description { set; get; }
	}

	public class AICode       // "select_details_ex"裡面的json
	{
		public string format { get; set; }
		public string aicode { get; set; }
		public string recommend { get; set; }
		public string notuse { get; set; }
		public string descript { get; set; }
		public string required { get; set; }
	}

	public class RootNode
	{
		public string NOTE { get; set; }
		public List<AICode> select_details_ex { get; set; }
		/// <summary>
		/// These four are typed object, so they accept whatever value the deserializer produces
		/// instead of requiring a string.
		/// </summary>
		public object REMARK { get; set; }
		public bool edit_power_UDI { get; set; }
		public string MODEL_NAME { get; set; }
		public string COUNTRYOFSALE { get; set; }
		public string COUNTRYCODE { get; set; }
		public bool edit_power_UDIB { get; set; }
		public bool edit_power_UDI_OPTION { get; set; }
		public string C_ACCOUNT { get; set; }
		public bool active { get; set; }
		public string EXPIRATION_DATE_SEL { get; set; }
		public object UOU_DI_LIST { get; set; }
		public string UDIE { get; set; }
		public string UDIB { get; set; }
		public string QUANTITY { get; set; }
		public string PREFIX { get; set; }
		public string BRAND_NAME { get; set; }
		public string PRODUCT_COMMON_NAME { get; set; }
		public object DEVICE_DESCRIPTION { get; set; }
		public string show_red_option { get; set; }
		public string LOT_BATCH_NUMBER_SEL { get; set; }
		public List<ChildNode> children { get; set; }
		public bool edit_power_QUANTITY { get; set; }
		public string MANUFACTURING_DATE_SEL { get; set; }
		public string PRODUCT_REF_NUMBER { get; set; }
		public object VERSION { get; set; }
		public bool edit_power_NOTE { get; set; }
		public string SERIAL_NUMBER_SEL { get; set; }
		public string UDI { get; set; }
		public string UnitsInPackage { get; set; }
		public int UnitsInPerPackage { get; set; }
	}

	public class ChildNode
	{
		public bool edit_power_NOTE { get; set; }
		public string QUANTITY { get; set; }
		public bool active { get; set; }
		public bool edit_power_UDI_OPTION { get; set; }
		public string UDIE { get; set; }
		public int UnitsInPerPackage { get; set; }
		public List<AICode> select_details_ex { get; set; }
		public bool edit_power_QUANTITY { get; set; }
		public List<ChildNode> children { get; set; }
		public string NOTE { get; set; }
		public bool edit_power_UDI { get; set; }
		public string UDI { get; set; }
		public string UnitsInPackage { get; set; }
		public bool edit_power_UDIB { get; set; }
		/// <summary>
		/// The checks look for the AI in parentheses in the UDI text: (10) lot, (21) serial, (11)
		/// manufacture date, (17) expiry; UDI must not be null.
		/// </summary>
		public bool WithLot()   { return UDI.Contains("(10)"); }
		public bool WithSerial(){ return UDI.Contains("(21)");}
		public bool WithManufactureDate() { return UDI.Contains("(11)"); }
		public bool WithExpireDate() { return UDI.Contains("(17)");}
	}


	//***********************************************************************************************************************************************
	public class ProductNode
	{
		public const string LOCAL_MODE_UOU = "LOCAL";
		public const string LOCAL_SCRIPT_UOU = "LOCAL_SCRIPT";
		public const string LOCAL_PHASEOUT_UOU = "LOCAL_PHASEOUT";
		public const string LOCAL_MODE_WITH_UOU = "L_";
		public const string LOCAL_SCRIPT_WITH_UOU = "S_";
		public const string LOCAL_PHASEOUT_WITH_UOU = "P_";

		public string Name;
		public string Model;
		public string DI;
		public string UOUUDI;
		public string tag;

		public PackageNode rootPackage;

		/// <summary>
		/// A UOUUDI of exactly 20 characters is classified by its first two characters: '_' second
		/// means local, 'S' or 'P' first means script or phaseout. LOCAL_SCRIPT, LOCAL_PHASEOUT and
		/// S_ or P_ values all pass IsLocal too. UOUUDI must not be null.
		/// </summary>
		public bool IsLocal()
        {   return UOUUDI.StartsWith(LOCAL_MODE_UOU) || UOUUDI.Length == 20 && UOUUDI[1] == '_'; }
		public bool IsScript()
		{	return UOUUDI.StartsWith(LOCAL_SCRIPT_UOU) || UOUUDI.Length == 20 && UOUUDI[0] == 'S'; }
		public bool IsPhaseout()
		{ return UOUUDI.StartsWith(LOCAL_PHASEOUT_UOU) || UOUUDI.Length == 20 && UOUUDI[0] == 'P'; }

		/// <summary>
		/// A 20-character local value loses its two-character prefix, leaving 18; a local value of
		/// another length, such as LOCAL, gives an empty string; anything else returns whole.
		/// </summary>
		public string GetUOU()
		{ 
			if (IsLocal())
			{
				if (UOUUDI.Length == 20) return UOUUDI.Substring(2);
				else return "";
			}
			return UOUUDI;
		}
	}

	public class PackageNode
	{
		/// <summary>
		/// UnitsInPerPackage doubles as the script marker: 9999 is script, and setScript(false)
		/// writes 1 over whatever was there.
		/// </summary>
		const int PACKAGE_SCRIPT = 9999;
		const int PACKAGE_PROVED = 1;

		// node的屬性
		public ProductNode Product;
		public string DI;
		public string NOTE;
		public int QUANTITY;
		public int UnitsInPackage;
		public int UnitsInPerPackage;

		public List<KeyValuePair<int, String>> detailList;
															
		public List<PackageNode> Children;

		public int Depth;
		public string tag;

		public bool isScript()
        {	return UnitsInPerPackage == PACKAGE_SCRIPT; }

		public void setScript(bool isScript)
        {	UnitsInPerPackage = isScript ? PACKAGE_SCRIPT : PACKAGE_PROVED; }


        /// <summary>
        /// The With* checks scan detailList for key 10, 21, 11 or 17; a null detailList throws.
        /// </summary>
        public bool WithLot()   
		{
			foreach(KeyValuePair<int, string> kvp in detailList)
			{
				if (kvp.Key == 10) return true;
			}
			return false;
		}
		public bool WithSerial()
		{
			foreach (KeyValuePair < int, string > kvp in detailList)
			{
				if (kvp.Key == 21) return true;
			}
			return false;
		}
		public bool WithManufactureDate()
		{
			foreach (KeyValuePair<int, string> kvp in detailList)
			{
				if (kvp.Key == 11) return true;
			}
			return false;
		}
		public bool WithExpireDate()
		{
			foreach (KeyValuePair<int, string> kvp in detailList)
			{
				if (kvp.Key == 17) return true;
			}
			return false;
		}

		/// <summary>
		/// Appends to DI, in detailList order, the MetaData.PIFormat entry that
		/// PICodeToSupportIndex picks for each key.
		/// </summary>
		public string SolveUDI()
		{
			string output = DI;
			foreach (KeyValuePair<int, string> kvp in detailList)
			{
				output += MetaData.PIFormat[MetaData.PICodeToSupportIndex(kvp.Key)];
			}
			return output;
		}
	}
	//******************************************************************************************************************************************************************


	public class SubmitRecord
	{
		public string UDI;
		public string Variable;
		public int Count = 1;
		public int LotIdx;
		public DateTime Date = DateTime.MinValue;
		public string User;
		public bool Pass;
		public string Remark;
		public List<KeyValuePair<string, string>> ERPDataList;

		public SubmitRecord()
		{
		}

		//************************
		public SubmitRecord(SubmitRecord src)
		{
			// Date stays MinValue, which SubmitListIter treats as a run it may expand; User, Pass
			// and Remark are not copied, and ERPDataList is the source's own list object, not a
			// copy.
			this.UDI = src.UDI;
			this.Variable = src.Variable;
			Count = src.Count;
			LotIdx = src.LotIdx;
			this.ERPDataList = src.ERPDataList;
		}

		//***********************
		public int GetStart()
		{
			// -1 means no run: Count of 1 or less, no Variable, or a Variable that is not an int.
			if (Count <= 1 || string.IsNullOrEmpty(Variable)) return -1;
		
			int start;
			if (!int.TryParse(Variable, out start)) start = -1;
			return start;
		}

		//***********************
		public int GetIndex()
		{
			// 1-based position in the run: Variable 0005 with a serial ending in 0007 gives 7 - 5
			// + 1 = 3; 0 when there is no run or the tail does not parse.
			int start = GetStart();
			if(start < 0) return 0;

			int index;
			if (int.TryParse(GetSerialVariable(), out index)) return index - start + 1;

			return 0;
		}

		//**********************
		public string GetSerialConsant()
		{
			//如果沒有變數(流水號)
			if (string.IsNullOrEmpty(Variable)) return "";

			//取得21之後的字串
			int serialIdx = UDI.IndexOf("(21)");
			// (21) at index 0 counts as absent. The serial runs to the next '(' or the end, and
			// its last Variable.Length characters are dropped: (21)AB0005(10)X with Variable 0005
			// gives AB.
			if (serialIdx <= 0) return "";
			serialIdx += 4;
			int nextPIIdx = UDI.IndexOf('(', serialIdx);
			int serialLength;
			if (nextPIIdx > 0) serialLength = nextPIIdx - serialIdx;
			else serialLength = UDI.Length - serialIdx;

			//去掉21的長度
			return UDI.Substring(serialIdx, serialLength - Variable.Length);
		}

		//***********************
		public string GetSerialVariable()
		{
			// The counter is the last Variable.Length characters of the (21) field; Variable must
			// be set when (21) is present.
			int serialIdx = UDI.IndexOf("(21)");
			if (serialIdx <= 0) return "";

			serialIdx += 4;
			int nextPIIdx = UDI.IndexOf('(', serialIdx);
			if (nextPIIdx > 0)
				return UDI.Substring(nextPIIdx - Variable.Length, Variable.Length);
			else
				return UDI.Substring(UDI.Length - Variable.Length);
		}

		//***********************
		public string GetSerialStartUDI()
		{
			if (string.IsNullOrEmpty(Variable)) return null;

			int varLength = Variable.Length;
			// front loses the counter, MetaData._solveNextPI may replace front and sets back, and
			// Variable is put between them; a null back adds nothing.
			string front = UDI.Substring(0, UDI.Length - varLength);
			string back;
			MetaData._solveNextPI(UDI, varLength, ref front, out back);
			return front + Variable + back;
		}
		//***********************
		public string GetSerialEndVariable()
		{
			int start = GetStart();
			if (start < 0) return null;
			// Variable 0098 with Count 5 gives 98 + 5 - 1 = 102, padded to 0102; padding never
			// truncates, so a wider result stays wider.
			return (start + Count - 1).ToString().PadLeft(Variable.Length,'0');
		}
	}

	public class SubmitListIter
	{
		/// <summary>
		/// _listIdx is the current record; _countIdx is -1 unless that record is being expanded,
		/// and then holds the offset from the run's first UDI.
		/// </summary>
		int _listIdx = -1;
		int _countIdx = -1;
		bool _expandLot;
		List<SubmitRecord> _list;

		int _varDigit;          //變數的位數
		long _variable;         //增減的數值
		string _constantStr;    //變數前面的字串(前面的碼)
		string _nextPIStr;      //變數後面的字串(20Code)
		/// <summary>
		/// _SndConstEnd and _SndConstBegin bound the digits of a second counter in the (250) field;
		/// _SndDigit is 0 when there is none.
		/// </summary>
		int _SndDigit;          //第二個變數的位數
		int _SndConstEnd;       //第二個變數固定字串尾巴
		int _SndConstBegin;     //第二個變數固定字串開頭
		long _SndVar;           //第二個變數數值

		/// <summary>
		/// Valid only after NextUDI has returned non-null; CurrCount is -1 while no run is
		/// expanding.
		/// </summary>
		public SubmitRecord CurrRec()
		{ return _list[_listIdx]; }
		public int CurrCount()
		{ return _countIdx; }

		//***********************
		public SubmitListIter(List<SubmitRecord> recList, bool expandLot)
		{
			_list = recList;
			_expandLot = expandLot;
		}

		//*********************
		public string NextUDI(out List<KeyValuePair<string, string>> erpDataList)
		{
			erpDataList = null;
			//如果在當前紀錄的計數裡
			if (_countIdx >= 0)
			{
				//取出當前紀錄
				SubmitRecord currRec = _list[_listIdx];
				erpDataList = currRec.ERPDataList;
				// Each further UDI is constant + (start + offset) padded to the counter width +
				// trailing text, with the (250) counter moved by the same offset: Variable 0098
				// and Count 3 give the record's UDI, then ...0099, then ...0100. Without a
				// Variable the same UDI comes back Count times.
				if (++_countIdx < currRec.Count)
				{
					//若沒有變數
					if (string.IsNullOrEmpty(currRec.Variable)) return currRec.UDI;
					//有變數
					string currUDI = _constantStr + (_variable + _countIdx).ToString().PadLeft(_varDigit, '0') + _nextPIStr;
					if (_SndDigit > 0)
					{
						currUDI = currUDI.Substring(0, _SndConstEnd) + (_SndVar + _countIdx).ToString().PadLeft(_SndDigit, '0') + currUDI.Substring(_SndConstBegin);
					}
					return currUDI;
				}
				//end of 當前紀錄
				else _countIdx = -1;
			}
			//若沒有這筆紀錄
			if (++_listIdx >= _list.Count) return null;

			//取出下個紀錄
			SubmitRecord rec = _list[_listIdx];
			// Expansion needs Count > 1 and either a Variable with Date still MinValue, or no
			// Variable with expandLot set; any other record yields its UDI once.
			erpDataList = rec.ERPDataList;
			//如果有計數， (1)有變數自己算日期、或 (2)無變數自己展開
			if (rec.Count > 1 && ((!string.IsNullOrEmpty(rec.Variable) && rec.Date == DateTime.MinValue) || ( string.IsNullOrEmpty(rec.Variable) && _expandLot)))
			{
				_countIdx = 0;
				if (!string.IsNullOrEmpty(rec.Variable))
				{
					//有變數
					string start = rec.UDI;
					_varDigit = rec.Variable.Length;
					// Variable must be all digits or long.Parse throws.
					_variable = long.Parse(rec.Variable);
					_constantStr = rec.UDI.Substring(0, start.Length - _varDigit);
					
					//有的碼20後面有變數
					MetaData._solveNextPI(rec.UDI, _varDigit, ref _constantStr, out _nextPIStr);
					_SndDigit = 0;
					// The second counter is sought only when no trailing text came back. From the
					// '(' after the (250) value the scan walks back over digits:
					// (250)LOT0042(10)... gives 0042, so _SndVar is 42 and _SndDigit 4.
					if (_nextPIStr == null)
					{
						int idxSnd;
						if (0 < (idxSnd = start.IndexOf("(250)")))
						{
							idxSnd += 5;
							_SndConstBegin = start.IndexOf('(', idxSnd);
							_SndConstEnd = _SndConstBegin - 1;
							while (Char.IsNumber(start[_SndConstEnd])) _SndConstEnd--;
							_SndConstEnd++;

							_SndDigit = _SndConstBegin - _SndConstEnd;
							_SndVar = long.Parse(start.Substring(_SndConstEnd, _SndDigit));
						}
					}
				}
			}
			// The first UDI of an expanded run is the record's own, matching offset 0.
			return rec.UDI;
		}
	}

	public class StockRecord
	{
		public string UDI;
		public uint Count;
		public DateTime StockIn;
		public DateTime StockOut;
		public string User;

		public int SolveCount()
		{
			// Count 0 stands for one item. The signed change is +Count (or 1) while StockOut is
			// MinValue, -Count once stocked out, and 0 for a stocked-out record with Count 0.
			if (Count == 0) return StockOut == DateTime.MinValue ? 1 : 0;
			else return StockOut == DateTime.MinValue ? (int)Count : -(int)Count;
		}
		public uint SolveInCount()
		{
			// Count 0 counts as 1 in, regardless of StockIn; otherwise Count counts only when
			// StockIn is set.
			if (Count == 0) return 1;
			else return StockIn == DateTime.MinValue ? 0 : Count;
		}
		public uint SolveOutCount()
		{
			// 0 until StockOut is set, then Count, or 1 for Count 0.
			if (StockOut == DateTime.MinValue) return 0;
			else return Count == 0 ? 1 : Count;
		}
	}

	public class PrintRecord
	{
		public string UDI;
		public int Count;
		public int LotIdx;
		public DateTime Date;
		public string Usr;
		public string Tag;
		public string Remark;
	}


	/// <summary>
	/// The not-turned orientation comes first, so a new TagInfo is upright. The quarter-turned
	/// ones (R90, R270, MXR90, MYR90) swap the label's width and height when drawn.
	/// </summary>
	public enum TagInfoOrient_E
	{
		ENUM_R0,
		ENUM_R90,
		ENUM_R180,
		ENUM_R270,
		ENUM_MX,
		ENUM_MXR90,
		ENUM_MY,
		ENUM_MYR90
	}

	/// <summary>
	/// In the order of MetaData._TAG_STATUS_ARRAY: "", "LOCKED", "PHASEOUT".
	/// </summary>
	public enum TagStatus_E
	{
		ENUM_NORMAL,
		ENUM_LOCKED,
		ENUM_PHASEOUT
	}

	/// <summary>
	/// In the order of MetaData._sExcelDB, so (int)db picks the template file.
	/// </summary>
	public enum UploadDB_E
	{
		ENUM_EUDAMED,
		ENUM_GUDID,
		ENUM_NMPA,
		ENUM_TUDID
	}

	public class TagInfo
	{
		public int Key;
		public Point Origin;
		public int Size;
		public TagInfoOrient_E Orient;
		public Font TxtFont = null;
		public string Attribute;
		public string ExtraAttribute;
		/// <summary>
		/// Every Is* kind is computed by MetaData from Key alone.
		/// </summary>
		public bool IsText { get { return MetaData.IsTagKeyText(Key); } }
		public bool IsBarCode { get { return MetaData.IsTagKeyBarcode(Key); } }
		public bool IsEAN13 { get { return MetaData.IsTagKeyEAN13(Key); } }
		public bool IsCode128 { get { return MetaData.IsTagKeyCode128(Key); } }
		public bool IsUPC12 { get { return MetaData.IsTagKeyUPC12(Key); } }
		public bool IsTIF14 { get { return MetaData.IsTagKeyITF14(Key); } }
		public bool IsDatabar { get { return MetaData.IsTagKeyDatabar(Key); } }
		public bool IsIcon { get { return MetaData.IsTagKeyIcon(Key); } }
		public bool IsDataMatrix { get { return MetaData.IsTagKeyDataMatrix(Key); } }
		public bool IsQRCode { get { return MetaData.IsTagKeyQRCode(Key); } }
		public bool IsPICode { get { return MetaData.IsTagKeyPICode(Key); } }
		public bool IsERPData { get { return MetaData.IsTagKeyERPData(Key); } }
		public bool IsLine { get { return MetaData.IsTagKeyLine(Key); } }
		/// <summary>
		/// Bools are stored as the text TRUE or FALSE and any other text reads false; ints read 0
		/// when the text does not parse.
		/// </summary>
		public bool GetAttributeBoolValue(bool extra = false) { return extra ? ExtraAttribute == "TRUE" : Attribute == "TRUE"; }
		public void SetAttributeBoolValue(bool value, bool extra = false) { if (extra) ExtraAttribute = value ? "TRUE" : "FALSE"; else Attribute = value ? "TRUE" : "FALSE"; }
		public int GetAttributeIntValue(bool extra = false) { int value; if (extra ? int.TryParse(ExtraAttribute, out value) : int.TryParse(Attribute, out value)) return value; else return 0; }
		

		//**********************
		public void SetAttributeIntValue(int value, bool extra = false)
		{
			if (extra) ExtraAttribute = value.ToString();
			else Attribute = value.ToString();
		}

		public int guiW;
		public int guiH;
		public Bitmap image=null;

		public TagInfo() { }
		public TagInfo(TagInfo src)
		{
			clone(src);
		}

		//***********************
		public void clone(TagInfo src)
		{
			// image is not copied, and TxtFont is the same Font object as in src, so disposing one
			// affects both.
			this.Key = src.Key;
			this.Origin = src.Origin;
			this.Size = src.Size;
			TxtFont = src.TxtFont;
			this.Attribute = src.Attribute;
			this.ExtraAttribute = src.ExtraAttribute;
			this.Orient = src.Orient;
			this.guiW = src.guiW;
			this.guiH = src.guiH;
		}

        public Font GetFont()
        {
			if (TxtFont != null)
			{
				return TxtFont;
			}

			// Arial at Size points, raised to 10 when smaller; a new Font is built on each call.
			return new Font(new FontFamily("Arial"), (float)Math.Max(Size, 10), FontStyle.Regular, GraphicsUnit.Point);
		}

		public bool CodeOnlyDI()
		{
			// Attribute packs two values: the hundreds place is the DI-only flag and the remainder
			// is the matrix text type. 101 gives CodeOnlyDI true and type 1, so MatrixNoText; 201
			// gives false, since 201 / 100 is 2.
			return GetAttributeIntValue() / 100 == 1;
		}

		public void SetCodeOnlyDI(bool value)
		{
			// Keeps the text type: 7 becomes 107 when set, and 107 becomes 7 when cleared.
			if (value) SetAttributeIntValue(GetAttributeIntValue() % 100 + 100);
			else SetAttributeIntValue(GetAttributeIntValue() % 100);
		}

		public int MatrixTextType()
		{
			return GetAttributeIntValue() % 100;
		}

		public bool MatrixNoText() { return MatrixTextType() == 1; }

		public void MatrixSetTextType(int value)
		{
			// Keeps the hundreds and adds value, so only values below 100 leave the flag intact:
			// 100 with 3 gives 103.
			SetAttributeIntValue(GetAttributeIntValue() / 100 * 100 + value);
		}
	}

	public class Tag
	{
		public string Folder;
		public int Index;
		public Size Size;
		/// <summary>
		/// SCALE_RATE follows only the DPI set while it is still 1, so later DPI changes leave it
		/// alone; a new Tag has dpi 300 but SCALE_RATE 1 until DPI is assigned.
		/// </summary>
		public int DPI { get { return dpi; } set { dpi = value; if (SCALE_RATE == 1) SCALE_RATE = DPI; } }

		private int dpi = 300;

		public DateTime CreateAt = DateTime.MinValue;
		public string BGfile;
		public string Creator;
		public double SCALE_RATE = 1;
		public List<TagInfo> InfoList = new List<TagInfo>();
		public List<TagInfo> RFIDList = new List<TagInfo>();
		public TagStatus_E Status;
		public Bitmap BG=null;
		public int GrayLevelThreshold = 64;
		public List<Tag> History = null;

		public Tag() { }
		public Tag(Tag src)
		{
			// Copies DPI, which also sets the new tag's SCALE_RATE, plus Size, BGfile, the same BG
			// Bitmap object, and a per-element copy of InfoList; Folder, Index, RFIDList, Status
			// and the rest keep their defaults.
			this.DPI = src.DPI;
			this.Size = src.Size;
			this.BGfile = src.BGfile;
			this.BG = src.BG;
			foreach (TagInfo info in src.InfoList)
			{
				this.InfoList.Add(new TagInfo(info));
			}
		}

		/// <summary>
		/// Folder is an 18-character DI, one separator character, then the name, so both cuts need
		/// a Folder of at least 19 characters.
		/// </summary>
		public string SolveDI()
		{ return Folder.Substring(0, 18); }
		public string SolveName()
		{ return Folder.Substring(19); }
		public string SolvePrintName()
        {
			return IsDefault() ? SolveName() + "@" : SolveName();
		}
		public bool IsDefault()
		{ return SolveDI() == "(01)12345678901234"; }
		public bool IsDefaultTag()
		{
			// Contains tests the name as a substring of each literal, so Barcode or _Data match as
			// well as the full _Barcode, _DataMatrix and _Template.
			return IsDefault() && ("_Barcode".Contains(SolveName()) ||
									"_DataMatrix".Contains(SolveName()) ||
									"_Template".Contains(SolveName()));
		}

	}

	public class LabelRecord
	{
		public string DI_name;
		public int numKey;
		public int origin_X;
		public int origin_Y;
		public int size;
		public string attribute;
		public string extraAttribute;
		public string font;
		public int orient;
		public DateTime Date;
	}

	public class ERPRec   //ERP data
	{
		public string CSVName;
		public DateTime CSVDate;
		public string CSVLine;
		public int numLine;
		public string Count;
		public PackageNode Package;
		public List<KeyValuePair<string, string>> PIList;
		public List<KeyValuePair<string, string>> LabelDataList;
	}


	public class ErrorDI  // 發行時時，進行DI/UDI確認時，拿來放錯誤储存的object
	{
		public string PRIMARY_UDI_DI { set; get; }     // Json的 "PRIMARY_UDI_DI"
		public string C_ACCOUNT { set; get; }          // Json的 "C_ACCOUNT"
		public string DI { set; get; }                 // Json的 "DI"
		public int CheckSum { set; get; }              // 上述的檢查碼
	}
}
