/*
 * Static extension methods for WinForms controls that move and center windows, change a window's
 * extended style through Win32 calls, paint an etched separator, re-apply localized designer
 * resources, detect focus inside panels, set NumericUpDown values safely, append colored
 * RichTextBox text, scroll and move DataGridView rows, insert text at the caret, size ComboBox
 * drop-downs and build a centered, scaled background image. The methods share no state and can be
 * called in any order. Only ReloadByLanguage relies on another member, a private helper that walks
 * the whole control tree.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;
using Win32Ex;

namespace FormControlEx
{
	/// <summary>
	/// 窗体控件扩展操作
	/// </summary>
	public static class ControlEx
	{
		/// <summary>
		/// 偏移控件
		/// </summary>
		/// <param name="control"></param>
		/// <param name="x">X轴偏移量</param>
		/// <param name="y">Y轴偏移量</param>
		public static void Offset(this Control control, int x, int y)
		{
			// Location returns a copy of the Point struct, so the moved point has to be built and
			// assigned back; for example (10,20) offset by (5,-3) becomes (15,17).
			control.Location = new Point(control.Location.X + x, control.Location.Y + y);
		}

		/// <summary>
		/// 修改控件Extend Style, 可以去掉窗体标题上的控制点
		/// </summary>
		/// <param name="ctrl">控件</param>
		/// <param name="remove">要去掉的Extend Style值</param>
		/// <param name="add">要加入的Extend Style值</param>
		public static void ModifyStyleEx(this Control ctrl, int remove, int add)
		{
			int style = WindowAPI.GetWindowLong(ctrl.Handle, WindowAPI.GWL_EXSTYLE);
			// The add bits are OR-ed in before the remove bits are masked out, so a bit passed in
			// both ends up cleared.
			style = (style | add) & ~remove;
			WindowAPI.SetWindowLong(ctrl.Handle, WindowAPI.GWL_EXSTYLE, style);
			// Windows caches the frame, so a new extended style shows only after SetWindowPos with
			// SWP_FRAMECHANGED; NOSIZE and NOMOVE make the zero size and position arguments
			// ignored.
			WindowAPI.SetWindowPos(ctrl.Handle, IntPtr.Zero, 0, 0, 0, 0,
				WindowAPI.SWP_FRAMECHANGED | WindowAPI.SWP_NOSIZE | WindowAPI.SWP_NOMOVE);
		}

		public static void UpdateFormIcon(this Form form)
		{
		}

		/// <summary>
		/// 让此窗体的中心和父窗口的中心位置重叠
		/// </summary>
		/// <param name="form">控件</param>
		/// <param name="ctrl">基线控件</param>
		public static void CenterTo(this Form form, Control ctrl)
		{
			// Halves are taken with integer division: a 800x600 ctrl at (100,50) and a 400x300
			// form give offset (200,150) and a form location of (300,200).
			Point offset = new Point(ctrl.Size.Width / 2 - form.Size.Width / 2, ctrl.Size.Height / 2 - form.Size.Height / 2);
			Point pos = ctrl.Location;
			pos.Offset(offset);
			form.Location = pos;
		}

		/// <summary>
		/// 画控件上方的分割线
		/// </summary>
		/// <param name="form">窗体</param>
		/// <param name="g">图形</param>
		/// <param name="anchor">控件</param>
		public static void DrawSeparatorLine(this Form form, Graphics g, Control anchor)
		{
			// Points are in the anchor's parent client coordinates, so g must paint that parent;
			// the line sits 10 px above the anchor with a 10 px margin on each side.
			Point p1 = new Point(10, anchor.Location.Y - 10);
			Point p2 = new Point(anchor.Parent.ClientRectangle.Width - 10, anchor.Location.Y - 10);

			g.DrawLine(SystemPens.ControlDark, p1, p2);
			p1.Offset(0, 1);
			p2.Offset(0, 1);
			// A white line one pixel under the dark one gives the etched look.
			g.DrawLine(Pens.White, p1, p2);
		}

		/// <summary>
		/// 根据语言重载窗口资源
		/// </summary>
		/// <param name="form">窗口</param>
		/// <param name="language">语言名称(zh-cn\en-us)</param>
		public static void ReloadByLanguage(this Form form, string language)
		{
			// An unknown culture name makes the CultureInfo constructor throw
			// CultureNotFoundException before any resource is touched.
			CultureInfo culture = new CultureInfo(language);

			//根据语言, 重载窗口资源
			ComponentResourceManager resManager = new ComponentResourceManager(form.GetType());
			// "$this" is the key prefix the designer uses for the form's own properties, such as
			// its Text and Size.
			resManager.ApplyResources(form, "$this", culture);

			ApplyResourcesToControl(form, resManager, culture);
		}

		#region *私有方法

		private static void ApplyResourcesToControl(Control control, ComponentResourceManager resourceManager, CultureInfo culture)
		{
			// Each child is matched to resources by its Name, and its own children are handled
			// before the next sibling, so nested containers are covered too.
			foreach (Control child in control.Controls)
			{
				// 为当前子控件应用资源
				resourceManager.ApplyResources(child, child.Name, culture);

				// 递归处理子控件
				ApplyResourcesToControl(child, resourceManager, culture);
			}
		}

		#endregion

		/// <summary>
		/// 判断Panel容器中的是否包含当前Focused  
		/// </summary>  
		/// <param name="panel">Panel容器</param>  
		/// <returns>包含返回True, 不包含返回False</returns>  
		public static bool IsFocused(this Panel panel)
		{
			if (panel.Focused)
			{
				return true;
			}

			foreach (Control control in panel.Controls)
			{
				if (control.Focused)
				{
					return true; //找到当前Focused控件
				}

				//如果当前控件包含子元素, 就递规调用
				if (control.HasChildren && (control is Panel ? IsFocused((Panel)control) : control.ContainsFocus))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// 安全设置 NumericUpDown 控件的值  
		/// </summary>  
		/// <param name="control">控件</param>  
		/// <param name="value">值</param>  
		/// <param name="decimalPlaces">小数点</param>
		public static void SafeSetValue(this NumericUpDown control, decimal value, int decimalPlaces = -1)
		{
			// -1 means "use the control's own DecimalPlaces"; any other negative value makes
			// Math.Round throw ArgumentOutOfRangeException.
			if (decimalPlaces == -1)
			{
				decimalPlaces = control.DecimalPlaces;
			}

			//四舍五入
			value = Math.Round(value, decimalPlaces, MidpointRounding.AwayFromZero);

			//是否最大值
			if (value > control.Maximum)
			{
				control.Value = control.Maximum;
				return;
			}

			//是否最小值
			if (value < control.Minimum)
			{
				control.Value = control.Minimum;
				return;
			}

			//在范围内, 设置值
			control.Value = value;
		}

		/// <summary>
		/// RichTextBox使用颜色文本追加内容
		/// </summary>
		/// <param name="box">文本框</param>
		/// <param name="text">内容</param>
		/// <param name="color">颜色</param>
		public static void AppendText(this RichTextBox box, string text, Color color)
		{
			// A zero-length selection at the end makes SelectionColor apply to the text appended
			// next.
			box.SelectionStart = box.TextLength;
			box.SelectionLength = 0;
			box.SelectionColor = color;
			box.AppendText(text);
			// The colour is reset afterwards so that later typed or appended text uses the default
			// ForeColor.
			box.SelectionColor = box.ForeColor;
		}

		/// <summary>
		/// 滚动到指定行, 如果这行没有显示在就根据情况进行滚动.
		/// </summary>
		/// <param name="dataGridView">列表</param>
		/// <param name="row">行序号</param>
		public static void ScrollToRow(this DataGridView dataGridView, int row)
		{
			// Visible rows are estimated from the first row's height: a 230 px area with a 30 px
			// header and 20 px rows gives 10.
			int displayRowCount = (dataGridView.DisplayRectangle.Height - dataGridView.ColumnHeadersHeight) / dataGridView.Rows[0].Height;
			int hideCount = 0;
			for (int i = 0; i < dataGridView.RowCount && i < row; i++)
			{
				if (false == dataGridView.Rows[i].Visible)
				{
					hideCount++;
				}
			}
			row -= hideCount;

			if (row < dataGridView.FirstDisplayedScrollingRowIndex)
			{
				dataGridView.FirstDisplayedScrollingRowIndex = row;
			}
			else if (row >= (dataGridView.FirstDisplayedScrollingRowIndex + displayRowCount))
			{
				// Brings the row to the bottom line: row 25 with 10 visible rows sets the first
				// row to 16, showing rows 16 to 25.
				dataGridView.FirstDisplayedScrollingRowIndex = Math.Max(0, row - displayRowCount) + 1;
			}
		}

		/// <summary>
		/// 交换两个指定序号行
		/// </summary>
		/// <param name="dataGridView">列表</param>
		/// <param name="i">序号A</param>
		/// <param name="j">序号B</param>
		public static void SwapRows(this DataGridView dataGridView, int i, int j)
		{
			if (i < 0 || j < 0 || i >= dataGridView.RowCount || j >= dataGridView.RowCount)
				return;

			DataGridViewRow row = dataGridView.Rows[i];
			// Moves the row at i to index j instead of exchanging them: with A B C D, i=0 and j=2
			// give B C A D.
			dataGridView.Rows.RemoveAt(i);
			dataGridView.Rows.Insert(j, row);
		}

		/// <summary>
		/// 插入快捷键, 相当于输入
		/// </summary>
		/// <param name="textBox">文本框对象</param>
		/// <param name="shortKey">快捷键</param>
		public static void InsertShortKey(this TextBox textBox, string shortKey)
		{
			int orgPos = textBox.SelectionStart;
			// Replacing Text resets the caret, so the saved start position is moved past the
			// insertion: "abc" with the caret at 1 and "XY" gives "aXYbc" with the caret at 3.
			textBox.Text = textBox.Text.Insert(textBox.SelectionStart, shortKey);
			textBox.SelectionStart = orgPos + shortKey.Length;
		}

		public static void AdjustDropDownWidth(this ComboBox ctrl)
		{
			// 空值
			if (ctrl.Items == null)
				return;

			// 获取Item的最大字符串值
			int iMaxStrLen = 0;
			string strItemString = string.Empty;
			int iStrLen = 0;
			foreach (object itemObject in ctrl.Items)
			{
				strItemString = itemObject.ToString();
				// Widths are pixel widths of each item's ToString text in the combo's font.
				iStrLen = TextRenderer.MeasureText(strItemString, ctrl.Font).Width;
				if (iStrLen > iMaxStrLen)
				{
					iMaxStrLen = iStrLen;
				}
			}

			// 如无Item 直接返回
			if (iMaxStrLen == 0)
			{
				return;
			}

			// 设置最大宽度
			ctrl.DropDownWidth = iMaxStrLen;
		}

		/// <summary>
		/// 用fit背景和backgroundimage setting
		/// </summary>
		/// <param name="pictureBox">图片控件</param>
		/// <param name="originalImage">原始图片</param>
		public static void SetScaledBackgroundImage(this PictureBox pictureBox, Bitmap originalImage, int paddingX = 0, int paddingY = 0)
		{
			if (pictureBox == null || originalImage == null) 
				return;

			// 计算可用宽高（控件宽高 - 内边距）
			int availableWidth = pictureBox.Width - 2 * paddingX;
			int availableHeight = pictureBox.Height - 2 * paddingY;
			if (availableWidth <= 0 || availableHeight <= 0) 
				return;

			// 计算缩放比例（保持原始宽高比）
			int newWidth, newHeight;
			// The fit test compares aspect ratios: a 200x100 area (ratio 2) with a 400x400 image
			// (ratio 1) is height-bound, so the image becomes 100x100.
			float scaleRatio = (float)originalImage.Width / originalImage.Height;

			// 按较小缩放比例适配（避免拉伸）
			if ((float)availableWidth / availableHeight > scaleRatio)
			{
				newHeight = availableHeight;
				newWidth = (int)(availableHeight * scaleRatio);
			}
			else
			{
				newWidth = availableWidth;
				newHeight = (int)(availableWidth / scaleRatio);
			}

			// 生成缩放后的图片
			Bitmap scaledImage = new Bitmap(newWidth, newHeight);
			using (Graphics g = Graphics.FromImage(scaledImage))
			{
				g.InterpolationMode = InterpolationMode.HighQualityBicubic; // 高质量缩放
				g.DrawImage(originalImage, 0, 0, newWidth, newHeight);
			}

			// 计算居中位置（图片在控件内水平/垂直居中）
			Bitmap finalImage = new Bitmap(pictureBox.Width, pictureBox.Height);
			using (Graphics g = Graphics.FromImage(finalImage))
			{
				g.Clear(pictureBox.BackColor); // 背景色填充（无图片区域显示）
				// Centering uses the full control size, which stays symmetric because the padding
				// is taken from both sides; in the example x=50 and y=0.
				int x = (pictureBox.Width - newWidth) / 2;
				int y = (pictureBox.Height - newHeight) / 2;
				g.DrawImage(scaledImage, x, y, newWidth, newHeight);
			}
			scaledImage.Dispose();

			// 设置背景图片
			pictureBox.BackgroundImage = finalImage;
			// The bitmap already matches the control size, so it is drawn unscaled; after a resize
			// the method must be called again.
			pictureBox.BackgroundImageLayout = ImageLayout.None;
		}
	}
}
