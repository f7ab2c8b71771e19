/*
 * Lets the user mark merged cells of a table header on a grid where each grid cell is four
 * separate lines plus a text box, and typing one of six configured shortcut keys into a box links
 * that cell to a neighbour. Entry starts at column 0 of the row above the bottom row, which holds
 * column numbers, and moves right, then up one row, ending at the last column of row 0. Each entry
 * is checked by BTable, removes the shared border lines from the grid, adds links to the main
 * window's table and redraws that table. Every accepted entry appends a record of its removed
 * lines to a bounded list, so Cancel can undo entries in reverse by restoring lines, deleting
 * links and moving focus back. _CurrentFocusRowIndex and _CurrentFocusColumnIndex form the shared
 * cursor that text changes, focus events, buttons and undo all read and move.
 */
using ElvoZa.QuickTableMaker.Client.BLayer;
using ElvoZa.QuickTableMaker.Client.CommonLib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Media;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;

namespace ElvoZa.QuickTableMaker.Client.UI
{
  /// <summary>
  /// HeaderMaker.xaml 的交互逻辑
  /// </summary>
  public partial class HeaderMaker : Window
  {
    /// <summary>
    /// 导入windows kernel32.dll 使系统发声
    /// </summary>
    /// <param name="frequency"></param>
    /// <param name="duration"></param>
    /// <returns></returns>
    [DllImport("kernel32.dll")]
    public static extern bool Beep(int frequency, int duration);

    #region Global Variable
    /// <summary>
    /// 列数量
    /// </summary>
    private int _ColumnCount;

    /// <summary>
    ///  行数量
    /// </summary>
    private int _RowCount;

    /// <summary>
    /// 默认的图形的宽度
    /// </summary>
    private double _DefaultCellWidth = 30;

    /// <summary>
    /// 默认图形的高度
    /// </summary>
    private double _DefaultCellHeight = 40;

    /// <summary>
    /// 起始纵坐标
    /// </summary>
    private double _StartY;

    /// <summary>
    /// 起始横坐标
    /// </summary>
    private double _StartX;

    /// <summary>
    /// Keyed by "row_column" (for example "2_3"); holds the four line Paths of each grid cell so
    /// merges can remove single borders.
    /// </summary>
    private Dictionary<string, TableHeaderPathInfo> _DicHeaderPath;

    /// <summary>
    /// 输入框的字典
    /// </summary>
    private Dictionary<string, TextBox> _DicTextBox;

    /// <summary>
    /// 文本框的名称
    /// </summary>
    private string _TxbName = "txb_{0}_{1}";

    /// <summary>
    /// 主窗体
    /// </summary>
    private MainWindow _MainFrm;

    /// <summary>
    /// 当前输入框的行 index
    /// </summary>
    private int _CurrentFocusRowIndex;

    /// <summary>
    /// 当前类型的输入框 列index
    /// </summary>
    private int _CurrentFocusColumnIndex;

    /// <summary>
    /// 普通类型
    /// </summary>
    private string _Normal = "B";

    /// <summary>
    /// 右移类型
    /// </summary>
    private string _Right = "Y";

    /// <summary>
    /// 左移类型
    /// </summary>
    private string _Left = "Z";

    /// <summary>
    /// 下移类型
    /// </summary>
    private string _Down = "X";

    /// <summary>
    /// 右下移类型
    /// </summary>
    private string _RightDown = "S";

    /// <summary>
    /// 左下移类型
    /// </summary>
    private string _LeftDown = "W";

    /// <summary>
    /// 相邻新输入框是否有效
    /// </summary>
    private bool _IsValidFlag;

    
    /// <summary>
    /// Undo history: oldest record first, newest at the end; AddOpertionInfo bounds its length.
    /// </summary>
    List<OpertionInfo> _OperatQueue = new List<OpertionInfo>();

    #endregion

    #region Constructor


    /// <summary>
    /// 构造
    /// </summary>
    /// <param name="columnCount"></param>
    /// <param name="rowCount"></param>
    /// <param name="mainFrm"></param>
    public HeaderMaker(int columnCount, int rowCount, MainWindow mainFrm)
    {
      // Must run first, since the Width and Height read below are the values it sets and the named
      // controls must exist.
      InitializeComponent();

      _ColumnCount = columnCount;
      _RowCount = rowCount;
      // Every cell position in DrawTable is offset from this 30,30 origin.
      _StartY = 30;
      _StartX = 30;

      _DicTextBox = new Dictionary<string, TextBox>();
      _DicHeaderPath = new Dictionary<string, TableHeaderPathInfo>();
      _MainFrm = mainFrm;

      // The current width is kept if it exceeds the need; otherwise the need, capped at 1200, is
      // used. Example: 10 columns need 30 + 10*30 + 50 = 380; 50 columns need 1580, which becomes
      // 1200.
      var width = Width;
      var tableWidth = _StartX + columnCount * _DefaultCellWidth + 50;
      var cappedWidth = tableWidth > 1200 ? 1200 : tableWidth;
      Width = width > tableWidth ? width : cappedWidth;

      var height = Height;
      // Here the need is capped at 600 before the comparison. Example: 3 rows need 30 + 3*40 + 140
      // = 290; 20 rows need 970, capped to 600, so a current height of 650 is kept.
      var tableHeight = _StartY + rowCount * _DefaultCellHeight + 140;
      tableHeight = tableHeight > 600 ? 600 : tableHeight;
      Height = height > tableHeight ? height : tableHeight;
      
    }
    #endregion

    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
      try
      {
        // Order matters: DrawTable creates the boxes FocusBottomCell looks up, and InitialShortCut
        // sets the keys before any entry is typed.
        DrawTable();
        InitialShortCut();
        FocusBottomCell();        
      }
      catch (Exception ex)
      {
        ErrorHander(ex.Message);
      }
    }

    /// <summary>
    /// 绘制表格
    /// </summary>
    private void DrawTable()
    {
      // Clearing first lets Reset call this again; old lines, boxes and dictionary entries are all
      // discarded.
      canHeader.Children.Clear();
      if (_DicHeaderPath != null) _DicHeaderPath.Clear();
      if (_DicTextBox != null) _DicTextBox.Clear();

      for (int i = 0; i < _RowCount; i++)
      {
        for (int j = 0; j < _ColumnCount; j++)
        {
          // Same "row_column" form that tb_TextChanged derives from a box name, so a cell's box
          // and lines are found with one string.
          string keyIndex = i + "_" + j;

          // Example: row 2, column 3 starts at x = 30 + 3*30 = 120, y = 30 + 2*40 = 110.
          double x = _StartX + j * _DefaultCellWidth;

          double y = _StartY + i * _DefaultCellHeight;

          //Draw the cell rectangle
          TableHeaderPathInfo headerPath = DrawRectangle(x, y, _DefaultCellWidth, _DefaultCellHeight);

          // Each cell draws its own four lines, so a border between neighbours is two overlapping
          // Paths; merges therefore remove one from each side.
          _DicHeaderPath.Add(keyIndex, headerPath);

          //draw the text box under the top line

          TextBox tb = new TextBox();
          // The name encodes row and column; tb_GotFocus and tb_TextChanged parse them back out of
          // it.
          tb.Name = string.Format(_TxbName, i, j);
          tb.TextAlignment = TextAlignment.Center;
          tb.VerticalAlignment = VerticalAlignment.Bottom;
          tb.BorderThickness = new Thickness(0);
          // The box is 28 by 20, placed 1 unit inside the left line and 10 below the top line of
          // the 30 by 40 cell.
          tb.Width = _DefaultCellWidth - 2;
          tb.Height = _DefaultCellHeight - 20;
          tb.FontSize = 15;
          tb.Margin = new Thickness(x + 1, y + 10, 0, 0);
          Brush background = new SolidColorBrush();
          tb.Background = background;
          canHeader.Children.Add(tb);

          _DicTextBox.Add(tb.Name, tb);
         

          // Bottom row gets 1-based column numbers (1, 2, 3, 4 for four columns); set before
          // TextChanged is attached, so they are never checked as shortcut keys.
          if (i == _RowCount - 1)
          {
            tb.Text = (j + 1).ToString();          
          }

          tb.TextChanged += tb_TextChanged;

          
            // Pins keyboard focus to the tracked cell whenever another box is clicked.
            tb.GotFocus += tb_GotFocus;
          
        }
      }
    }

    /// <summary>
    /// 焦点输入框
    /// </summary>
    private void FocusBottomCell()
    {
      _CurrentFocusColumnIndex = 0;
      // The bottom row holds the column numbers, so entry starts one row up; with a single row the
      // key has row -1 and the lookup throws.
      _CurrentFocusRowIndex = this._RowCount - 2;
      string key = string.Format(_TxbName, _CurrentFocusRowIndex, _CurrentFocusColumnIndex);
      _DicTextBox[key].Focus();
    }

    private void tb_GotFocus(object sender, RoutedEventArgs e)
    {
      // While the tracked cell is row 0, column 0, nothing is redirected and any box can keep
      // focus.
      if (_CurrentFocusColumnIndex == 0 && _CurrentFocusRowIndex == 0)
      {
        return;
      }

      TextBox tb = sender as TextBox;
      string txName = tb.Name;

      // "txb_2_3" splits into "txb", "2", "3", so indexes 1 and 2 hold row and column.
      string[] names = txName.Split('_');

      int currentRowIndex = int.Parse(names[1]);
      int currentColumnIndex = int.Parse(names[2]);

      // Focusing the tracked box fires this handler again, where the indexes now match, so the
      // redirect stops after one step.
      if (currentRowIndex != _CurrentFocusRowIndex || currentColumnIndex != _CurrentFocusColumnIndex)
      {
        string key = string.Format(_TxbName, _CurrentFocusRowIndex, _CurrentFocusColumnIndex);
        _DicTextBox[key].Focus();
      }
    }

    /// <summary>
    /// 初始化快捷键
    /// </summary>
    private void InitialShortCut()
    {
      // Configured keys replace the letters from the field initialisers; the labels below show the
      // user the active keys.
      _Left = ConfigureManager.LeftKey;
      _Right = ConfigureManager.RightKey;
      _RightDown = ConfigureManager.RightDownKey;
      _Down = ConfigureManager.DownKey;
      _Normal = ConfigureManager.NormalKey;
      _LeftDown = ConfigureManager.LeftDownKey;

      txb_Left.Text = string.Format("左连通: {0}", _Left);
      txb_Right.Text = string.Format("右连通: {0}", _Right);
      // The txb_Top label shows the right-down key, matching btn_Top, which enters _RightDown.
      txb_Top.Text = string.Format("右下连通: {0}", _RightDown);
      txb_Down.Text = string.Format("下连通: {0}", _Down);
      txb_NoLink.Text = string.Format("不连通: {0}", _Normal);
      txb_LeftDown.Text = string.Format("左下连通: {0}", _LeftDown);
    }

       /// <summary>
    /// 输入框发生改变的时触发时间
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void tb_TextChanged(object sender, TextChangedEventArgs e)
    {
      
      try
      {
        TextBox tb = (TextBox)sender;
        string name = tb.Name;
        string content = tb.Text;
        // Clearing a box further down re-enters this handler with empty text, and the call ends
        // here.
        if (string.IsNullOrEmpty(content))
        {          
          return;
        }
        // Case is ignored, so a lower-case letter matches an upper-case key. Unknown text is
        // cleared and _IsValidFlag set false for SetTextBoxValue to read.
        if (!string.Equals(content, _Normal, StringComparison.OrdinalIgnoreCase)
          && !string.Equals(content, _Right, StringComparison.OrdinalIgnoreCase)
          && !string.Equals(content, _Left, StringComparison.OrdinalIgnoreCase)
          && !string.Equals(content, _Down, StringComparison.OrdinalIgnoreCase)
          && !string.Equals(content, _RightDown, StringComparison.OrdinalIgnoreCase)
          && !string.Equals(content, _LeftDown, StringComparison.OrdinalIgnoreCase))
        {
          txb_Error.Text = "该快捷键不被识别,请重新输入";
          tb.Text = "";
          _IsValidFlag = false;
          return;
        }         

        // "txb_2_3" becomes " 2_3" and trims to "2_3", the key form used by _DicHeaderPath.
        string rowAndColumn = name.Replace("txb_", " ").Trim();

        string[] numbers = rowAndColumn.Split('_');

        int rowIndex = int.Parse(numbers[0]);
        int columnIndex = int.Parse(numbers[1]);
         CLinkType linkType = this.RenderLinkType(content);
        // Merges below write links into _MainFrm._TableParm, the same parameters DrawWholeTable
        // draws.
        BTable table = new BTable(_MainFrm._TableParm);
        // The rule check runs before any line is removed. Because of this, the merge methods can
        // index neighbouring cells (row+1, column-1, column+1) without their own bounds checks.
        bool isValid = table.CheckLinkTypeValid(rowIndex, columnIndex, linkType, _RowCount, _ColumnCount);

        if (!isValid)
        {
          txb_Error.Text = "连接不符合规则,请重新输入";
          tb.Text = "";
          _IsValidFlag = false;
          return;
        }
         
        txb_Error.Text = "";
        // SetTextBoxValue reads this flag right after assigning text to a box.
        _IsValidFlag = true;

        switch (linkType)
        {
          case CLinkType.Left:
            LeftMerge(rowAndColumn, rowIndex, columnIndex);
            break;
          case CLinkType.Right:
            RightMerge(rowAndColumn, rowIndex, columnIndex);
            break;
          case CLinkType.Down:
            DownMerge(rowAndColumn, rowIndex, columnIndex);
            break;
          case CLinkType.LeftDown:
            // The diagonal merges re-parse row and column from the key string themselves.
            LeftDownMerge(rowAndColumn);
            break;
          case CLinkType.RightDown:
            RightDownMerge(rowAndColumn);
            break;
          case CLinkType.Normal:
            // No line is removed, but the entry still gets a record so that undo steps back one
            // cell for it like for every other entry.
            this.AddOpertionInfo(columnIndex, rowIndex, CLinkType.Normal, new Dictionary<string, Path>());
            break;

        }

        // Entry moves right, then to column 0 of the row above. Example with 5 columns: row 2,
        // column 4 is followed by row 1, column 0.
        int nextRowIndex = rowIndex;
        int nextColumnIndex = columnIndex + 1;
        if (nextColumnIndex == _ColumnCount)
        {
          nextRowIndex = rowIndex - 1;
          nextColumnIndex = 0;
        }

        // Redraw comes before the last-cell check, so the final entry also shows in the main
        // table.
        _MainFrm.DrawWholeTable(_MainFrm._TableParm);

        // At the last cell the tracked indexes stay put and no sound is played.
        if (rowIndex == 0 && columnIndex == _ColumnCount - 1)
        {
          return;
        }

        string key = string.Format(_TxbName, nextRowIndex, nextColumnIndex);
        // Tracked indexes change before Focus, because Focus fires tb_GotFocus, which would
        // otherwise pull focus back to the old cell.
        _CurrentFocusRowIndex = nextRowIndex;
        _CurrentFocusColumnIndex = nextColumnIndex;
        _DicTextBox[key].Focus();

        // Plays Test.wav from BUtility.ImgePath as feedback for an accepted entry.
        string sounnd = System.IO.Path.Combine(BUtility.ImgePath, "Test.wav");
        SoundPlayer sp = new SoundPlayer(sounnd);
        sp.Play();

      }
      catch (Exception ex)
      {
        // Any exception, such as a cell key missing from a dictionary, shows a generic message and
        // logs the detail.
        ErrorHander(ex.Message);
      }
    }

    /// <summary>
    /// 生成linkType
    /// </summary>
    /// <param name="content"></param>
    /// <returns></returns>
    private CLinkType RenderLinkType(string content)
    {
      // Checked in this order, so if two configured keys are equal the earlier type wins, for
      // example Right over Left. Text matching no key falls back to Normal.
      if (string.Equals(content, _Normal, StringComparison.OrdinalIgnoreCase))
      {
        return CLinkType.Normal;
      }
      else if (string.Equals(content, _Right, StringComparison.OrdinalIgnoreCase))
      {
        return CLinkType.Right;
      }
      else if (string.Equals(content, _RightDown, StringComparison.OrdinalIgnoreCase))
      {
        return CLinkType.RightDown;
      }
      else if (string.Equals(content, _LeftDown, StringComparison.OrdinalIgnoreCase))
      {
        return CLinkType.LeftDown;
      }
      else if (string.Equals(content, _Left, StringComparison.OrdinalIgnoreCase))
      {
        return CLinkType.Left;
      }
      else if (string.Equals(content, _Down, StringComparison.OrdinalIgnoreCase))
      {
        return CLinkType.Down;
      }
      else return CLinkType.Normal;

    }

    /// <summary>
    /// 两个单元格进行合并（同列下移）
    /// </summary>
    /// <param name="keyIndexStr"></param>
    /// <param name="rowIndex"></param>
    /// <param name="columnIndex"></param>
    private void DownMerge(string keyIndexStr, int rowIndex, int columnIndex)
    {

      // Removes the shared horizontal border: this cell's bottom line and the top line of the cell
      // below (row+1, since rows count downward), each recorded under its own cell key for undo.
      Dictionary<string, Path> removedPaths = new Dictionary<string, Path>();
      //2.删除当前底部线
      Path bottomPath = this._DicHeaderPath[keyIndexStr].BottomPath;
      canHeader.Children.Remove(bottomPath);
      removedPaths.Add(keyIndexStr, bottomPath);
      //3.删除相邻单元格顶部线
      int nextRowIndex = rowIndex + 1;
      string nextKeyIndex = nextRowIndex + "_" + columnIndex;
      Path topPath = this._DicHeaderPath[nextKeyIndex].TopPath;
      canHeader.Children.Remove(topPath);

      removedPaths.Add(nextKeyIndex, topPath);

      this.AddOpertionInfo(columnIndex, rowIndex, CLinkType.Down, removedPaths);
      // Cell takes the column first, then the row.
      CCellInfo cell = this._MainFrm._TableParm.Cell(columnIndex, rowIndex);
      BCell bCell = new BCell(cell);
      bCell.AddLinker(CLinkType.Down);
    }

    
    private void LeftMerge(string keyIndexStr, int rowIndex, int columnIndex)
    {

      // Mirrors RightMerge: removes this cell's left line and the right line of column-1. Example
      // at row 1, column 3: lines of "1_3" and "1_2".
      Dictionary<string, Path> removedPaths = new Dictionary<string, Path>();
      //2.删除当前左侧线
      Path leftPath = this._DicHeaderPath[keyIndexStr].LeftPath;
      canHeader.Children.Remove(leftPath);
      removedPaths.Add(keyIndexStr, leftPath);
      //3.删除相邻单元格右侧线
      int nextColumnIndex = columnIndex - 1;
      string nextKeyIndex = rowIndex + "_" + nextColumnIndex;
      Path rightPath = this._DicHeaderPath[nextKeyIndex].RightPath;
      canHeader.Children.Remove(rightPath);
      removedPaths.Add(nextKeyIndex, rightPath);

      this.AddOpertionInfo(columnIndex, rowIndex, CLinkType.Left, removedPaths);

      CCellInfo cell = this._MainFrm._TableParm.Cell(columnIndex, rowIndex);
      BCell bCell = new BCell(cell);
      bCell.AddLinker(CLinkType.Left);

    }

    /// <summary>
    /// 右移
    /// </summary>
    /// <param name="keyIndexStr"></param>
    /// <param name="rowIndex"></param>
    /// <param name="columnIndex"></param>
    private void RightMerge(string keyIndexStr, int rowIndex, int columnIndex)
    {
      // Removes this cell's right line and the left line of column+1. Example at row 1, column 3:
      // lines of "1_3" and "1_4".
      Dictionary<string, Path> removedPaths = new Dictionary<string, Path>();
      //2.删除当前右侧线
      Path rightPath = this._DicHeaderPath[keyIndexStr].RightPath;
      canHeader.Children.Remove(rightPath);
      removedPaths.Add(keyIndexStr, rightPath);
      //3.删除相邻单元格左侧线
      int nextColumnIndex = columnIndex + 1;
      string nextKeyIndex = rowIndex + "_" + nextColumnIndex;
      Path leftPath = this._DicHeaderPath[nextKeyIndex].LeftPath;
      canHeader.Children.Remove(leftPath);
      removedPaths.Add(nextKeyIndex, leftPath);

      this.AddOpertionInfo(columnIndex, rowIndex, CLinkType.Right, removedPaths);

      CCellInfo cell = this._MainFrm._TableParm.Cell(columnIndex, rowIndex);
      BCell bCell = new BCell(cell);
      bCell.AddLinker(CLinkType.Right);
    }

    /// <summary>
    /// 右下移
    /// </summary>
    /// <param name="keyIndexStr"></param>
    private void RightDownMerge(string keyIndexStr)
    {
      // Row and column are parsed back out of the "i_j" key.
      string[] nums = keyIndexStr.Split('_');

      int i = int.Parse(nums[0]);
      int j = int.Parse(nums[1]);


      Dictionary<string, Path> removedPaths = new Dictionary<string, Path>();

      //2.删除当前底部线
      Path bottomPath = this._DicHeaderPath[keyIndexStr].BottomPath;
      canHeader.Children.Remove(bottomPath);

      //.删除当前侧面线
      Path rightPath = this._DicHeaderPath[keyIndexStr].RightPath;
      canHeader.Children.Remove(rightPath);

      // This cell contributes two lines, so the second gets the key plus "_Right"; a repeated key
      // would make Add throw. The diagonal cell (i+1, j+1) keeps its lines.
      removedPaths.Add(keyIndexStr, bottomPath);
      removedPaths.Add(keyIndexStr + "_Right", rightPath);

      //3.删除相邻单元格 顶部列 row+1 左侧线 column + 1
      int nextRowIndex = i + 1;
      string nextKeyIndex = nextRowIndex + "_" + j;
      Path topPath = this._DicHeaderPath[nextKeyIndex].TopPath;
      canHeader.Children.Remove(topPath);
      removedPaths.Add(nextKeyIndex, topPath);

      int nextColumnIndex = j + 1;
      string nextNextKeyIndex = i + "_" + nextColumnIndex;
      Path lefthPath = this._DicHeaderPath[nextNextKeyIndex].LeftPath;
      canHeader.Children.Remove(lefthPath);
      removedPaths.Add(nextNextKeyIndex, lefthPath);

      // One record holds all four lines, so a single undo restores them together.
      this.AddOpertionInfo(j, i, CLinkType.RightDown, removedPaths);

      CCellInfo cell = this._MainFrm._TableParm.Cell(j, i);
      BCell bCell = new BCell(cell);
      // Two separate links, Right and Down; GetLinkCell looks for both types when this entry is
      // undone.
      bCell.AddLinker(CLinkType.Right);
      bCell.AddLinker(CLinkType.Down);
    }

    /// <summary>
    /// 左下移
    /// </summary>
    /// <param name="keyIndexStr"></param>
    private void LeftDownMerge(string keyIndexStr)
    {
      // Like RightMerge's diagonal twin, but leftward: here the plain key holds this cell's left
      // line, the key plus "_Bottom" its bottom line, and the side neighbour is column j-1.
      Dictionary<string, Path> removedPaths = new Dictionary<string, Path>();

      string[] nums = keyIndexStr.Split('_');

      int i = int.Parse(nums[0]);
      int j = int.Parse(nums[1]);
      //2.删除当前底部线
      Path bottomPath = this._DicHeaderPath[keyIndexStr].BottomPath;
      canHeader.Children.Remove(bottomPath);
      //.删除当前侧面线
      Path leftPath = this._DicHeaderPath[keyIndexStr].LeftPath;
      canHeader.Children.Remove(leftPath);

      removedPaths.Add(keyIndexStr, leftPath);
      removedPaths.Add(keyIndexStr + "_Bottom", bottomPath);

      int nextRowIndex = i + 1;
      string nextKeyIndex = nextRowIndex + "_" + j;
      Path topPath = this._DicHeaderPath[nextKeyIndex].TopPath;
      canHeader.Children.Remove(topPath);
      removedPaths.Add(nextKeyIndex, topPath);

      int nextColumnIndex = j - 1;
      string nextNextKeyIndex = i + "_" + nextColumnIndex;
      Path rightPath = this._DicHeaderPath[nextNextKeyIndex].RightPath;
      canHeader.Children.Remove(rightPath);
      removedPaths.Add(nextNextKeyIndex, rightPath);

      this.AddOpertionInfo(j, i, CLinkType.LeftDown, removedPaths);

      CCellInfo cell = this._MainFrm._TableParm.Cell(j, i);
      BCell bCell = new BCell(cell);
      bCell.AddLinker(CLinkType.Left);
      bCell.AddLinker(CLinkType.Down);
    }

    /// <summary>
    /// 绘制矩形
    /// </summary>
    /// <param name="startX"></param>
    /// <param name="startY"></param>
    /// <param name="width"></param>
    /// <param name="height"></param>
    private TableHeaderPathInfo DrawRectangle(double startX, double startY, double width, double height)
    {
      // Each side is its own Path, already added to the panel by DrawLine; the returned references
      // let merges remove single lines. Example start (60,70), size 30 by 40: top runs (60,70) to
      // (90,70), right runs (90,70) to (90,110).
      TableHeaderPathInfo info = new TableHeaderPathInfo();

      //Draw The Horizontal line  upper side
      var stPoint = new Point(startX, startY);
      Point edPoint = new Point(startX + width, startY);
      var topPath = DrawLine(stPoint, edPoint);

      info.TopPath = topPath;

      //Draw the horizontal line under the upper side.
      stPoint = new Point(startX, startY + height);
      edPoint = new Point(startX + width, startY + height);
      var bottomPath = DrawLine(stPoint, edPoint);

      info.BottomPath = bottomPath;

      //Draw the perpendicular line left side.
      stPoint = new Point(startX, startY);
      edPoint = new Point(startX, startY + height);
      var leftPath = DrawLine(stPoint, edPoint);

      info.LeftPath = leftPath;

      //Draw the perpendicular line right side.
      stPoint = new Point(startX + width, startY);
      edPoint = new Point(startX + width, startY + height);
      var rightPath = DrawLine(stPoint, edPoint);

      info.RightPath = rightPath;

      return info;
    }

    /// <summary>
    /// The user sees a fixed message; the exception detail goes only to Trace output.
    /// </summary>
    private void ErrorHander(string error)
    {
      MessageBox.Show("服务器端发生异常错误，请稍微重试.");
      System.Diagnostics.Trace.WriteLine("Error:" + error);
    }


    /// <summary>
    /// Draw A Line
    /// </summary>
    /// <param name="startPoint"></param>
    /// <param name="endPoint"></param>
    private Path DrawLine(Point startPoint, Point endPoint)
    {
      // Adds the line to the panel as a side effect, in black at 0.2 thickness, and returns it for
      // later removal.
      LineGeometry line = new LineGeometry();
      line.StartPoint = startPoint;
      line.EndPoint = endPoint;

      System.Windows.Shapes.Path path = new System.Windows.Shapes.Path();
      path.Stroke = Brushes.Black;
      path.StrokeThickness = 0.2;
      path.Data = line;
      canHeader.Children.Add(path);
      return path;
    }

    #region Event

    private void btn_Submit_Click(object sender, RoutedEventArgs e)
    {

      try
      {

      }
      catch (Exception ex)
      {
        ErrorHander(ex.Message);
      }
    }

    private void SetTextBoxValue(string type)
    {
      // Key is built before the assignment, because a valid entry moves the tracked indexes during
      // the synchronous TextChanged handler; the key still names the box that received the value.
      string key = string.Format(_TxbName, _CurrentFocusRowIndex, _CurrentFocusColumnIndex);
      _DicTextBox[key].Text = type;
      // On rejection the box is cleared again and given focus back from the clicked button.
      if (!_IsValidFlag)
      {
        _DicTextBox[key].Text = "";
        _DicTextBox[key].Focus();
      }
    }
    #endregion

    private void btn_NoLink_Click(object sender, RoutedEventArgs e)
    {
      // Each button enters its configured key through SetTextBoxValue, as if it were typed.
      SetTextBoxValue(_Normal);
    }

    private void btn_Right_Click(object sender, RoutedEventArgs e)
    {
      SetTextBoxValue(_Right);
    }

    private void btn_Left_Click(object sender, RoutedEventArgs e)
    {
      SetTextBoxValue(_Left);
    }

    private void btn_Top_Click(object sender, RoutedEventArgs e)
    {
      // This button enters the right-down key.
      SetTextBoxValue(_RightDown);
    }

    private void btn_Down_Click(object sender, RoutedEventArgs e)
    {
      SetTextBoxValue(_Down);
    }

    private void btn_LeftDown_Click(object sender, RoutedEventArgs e)
    {
      SetTextBoxValue(_LeftDown);
    }

    private void btn_Reset_Click(object sender, RoutedEventArgs e)
    {
      try
      {
        var result = MessageBox.Show("确定要重置吗？", "重置确认", MessageBoxButton.YesNo);
        // Only an explicit No cancels; Yes continues.
        if (result == MessageBoxResult.No)
        {
          return;
        }

        BTable table = new BTable(this._MainFrm._TableParm);
        // The main table's links are cleared and the grid is rebuilt. The undo history goes too,
        // since its lines belong to the old grid.
        table.ClearAllLinkCell();
        // Main table links are cleared and the grid is rebuilt; the text boxes are new objects.
        _OperatQueue.Clear();
        this._MainFrm.DrawWholeTable(this._MainFrm._TableParm);
        this.DrawTable();

        // Entry restarts at the first cell, since all boxes are empty again.
        this.FocusBottomCell();
      }
      catch (Exception ex)
      {
        // Uses Utility.ClientErrorHandler rather than ErrorHander.
        Utility.ClientErrorHandler(ex.Message);
      }
     
    }

    private void btn_Cancel_Click(object sender, RoutedEventArgs e)
    {
      try
      {

        // The tracked cell is the next one to fill after an entry, or the last cell once finished.
        string key = string.Format(_TxbName, _CurrentFocusRowIndex, _CurrentFocusColumnIndex);
        if (this._OperatQueue == null || _OperatQueue.Count == 0)
        {
          _DicTextBox[key].Focus();
          return;
        }

        // The newest record is at the end, so undo works as a stack.
        OpertionInfo info = _OperatQueue[_OperatQueue.Count - 1];
        //还原连接单元格
        int columnIndex = info.ColumnIndex;
        int rowIndex = info.RowIndex;
        CLinkType linkType = info.LinkType;

        // Handler detached while clearing so the change is not processed as an entry, then
        // attached again.
        _DicTextBox[key].TextChanged -= tb_TextChanged;
        _DicTextBox[key].Text = "";
        _DicTextBox[key].TextChanged += tb_TextChanged;

        // Links are deleted from the main table before the redraw, so the redraw no longer shows
        // the merge.
        List<CLinkCell> linkCells = GetLinkCell(columnIndex, rowIndex, linkType);

        foreach (CLinkCell cell in linkCells)
        {
          new BLinkCell(cell).DeleteLinkCell();
        }

        _MainFrm.DrawWholeTable(_MainFrm._TableParm);

        //还原Path
        Path removedPath;
        // Keys matter only for uniqueness; every stored line is put back regardless of its key.
        foreach (string pathKey in info.RemovedPaths.Keys)
        {
          removedPath = info.RemovedPaths[pathKey];
          // A path may already be back on the canvas, and adding a child that is already present
          // would throw. This applies when two records share the same line object.
          if (!canHeader.Children.Contains(removedPath))
          {
            canHeader.Children.Add(removedPath);
          }
        }

        int previousRowIndex = 0;
        int previousColumnIndex = 0;

        // The previous cell is derived from the current focus. It steps one column left, or wraps
        // to the last column of the row below. Example: with 5 columns, focus at row 2, column 0
        // gives row 3, column 4.
        GetPerviousRowColumnIndex(out previousRowIndex, out previousColumnIndex);
        // After the final cell (row 0, last column) focus does not advance, so the record's own
        // cell is the one to revert.
        if (rowIndex == _CurrentFocusRowIndex && columnIndex == _CurrentFocusColumnIndex)
        {
          previousRowIndex = rowIndex;
          previousColumnIndex = columnIndex;
        }

        string lastTextBoxKey = string.Format(_TxbName, previousRowIndex, previousColumnIndex);

        // The reverted cell is cleared without running validation.
        _DicTextBox[lastTextBoxKey].TextChanged -= tb_TextChanged;
        _DicTextBox[lastTextBoxKey].Text = "";
        _DicTextBox[lastTextBoxKey].TextChanged += tb_TextChanged;

        // Tracked indexes change before Focus so tb_GotFocus accepts the new box.
        _CurrentFocusColumnIndex = previousColumnIndex;
        _CurrentFocusRowIndex = previousRowIndex;
        _DicTextBox[lastTextBoxKey].Focus();

        // The record is removed last; if an earlier step throws, it stays in the list.
        _OperatQueue.Remove(info);
      }
      catch (Exception ex)
      {
        Utility.ClientErrorHandler(ex.Message);
      }
    }

    private List<CLinkCell> GetLinkCell(int columnIndex, int rowIndex, CLinkType linkType)
    {
      // Returns null when the table has no link list; otherwise a list, possibly empty.
      if (this._MainFrm._TableParm.LinkCellList == null) return null;

      List<CLinkCell> list = new List<CLinkCell>();

      foreach (CLinkCell cell in this._MainFrm._TableParm.LinkCellList)
      {
        if (cell.Cell.ColumnIndex == columnIndex && cell.Cell.RowIndex == rowIndex)
        {
          // Diagonal types map to the two links their merge added. Example: RightDown at column 2,
          // row 1 returns the Right and Down links of cell (2,1).
          if (linkType == CLinkType.LeftDown)
          {
            if (cell.Type == CLinkType.Left || cell.Type == CLinkType.Down)
            {
              list.Add(cell);
            }
          }
          else if (linkType == CLinkType.RightDown)
          {
            if (cell.Type == CLinkType.Right || cell.Type == CLinkType.Down)
            {
              list.Add(cell);
            }
          }
          else
          {
            if (cell.Type == linkType)
            {
              list.Add(cell);
            }
          }
        }
      }

      return list;
    }

    private void GetPerviousRowColumnIndex(out int rowIndex, out int columnIndex)
    {
      // Inverse of the forward step in tb_TextChanged: column 0 goes to the last column of the row
      // below, any other column one to the left. Example: row 1, column 3 gives row 1, column 2.
      if (this._CurrentFocusColumnIndex == 0)
      {
        rowIndex = this._CurrentFocusRowIndex + 1;
        columnIndex = _ColumnCount - 1;
      }
      else
      {
        rowIndex = this._CurrentFocusRowIndex;
        columnIndex = _CurrentFocusColumnIndex - 1;
      }
    }

    private void AddOpertionInfo(int columnIndex, int rowIndex, CLinkType linkType, Dictionary<string, Path> removedPaths)
    {
      // Recreated if null so a record can always be added.
      if (_OperatQueue == null) _OperatQueue = new List<OpertionInfo>();

      // When the count reaches RevertStepCountValue the oldest record is dropped first. Example
      // with 5: the sixth entry drops the first, so at most five entries can be undone.
      if (_OperatQueue.Count == ConfigureManager.RevertStepCountValue)
      {
        _OperatQueue.RemoveAt(0);
      }

      OpertionInfo info = new OpertionInfo();

      info.ColumnIndex = columnIndex;
      info.RowIndex = rowIndex;
      info.LinkType = linkType;

      // Copied into the record's own dictionary; the Path objects are the ones taken off the
      // panel, so undo re-adds those exact lines.
      foreach (string key in removedPaths.Keys)
      {
        info.RemovedPaths.Add(key, removedPaths[key]);
      }

      _OperatQueue.Add(info);

    }

    private void btn_Finish_Click(object sender, RoutedEventArgs e)
    {
      try
      {
        var result = MessageBox.Show("确定完成吗？", "完成确认", MessageBoxButton.YesNo);

        // No returns focus to the tracked box; Yes closes. This handler writes nothing, since
        // links were added to the main table as each entry was made.
        if (result == MessageBoxResult.No)
        {
          string key = string.Format(_TxbName, _CurrentFocusRowIndex, _CurrentFocusColumnIndex);
          _DicTextBox[key].Focus();
          return;
        }

        this.Close();
      }
      catch (Exception ex)
      {
        // Passes the exception itself rather than its message.
        Utility.ClientErrorHandler(ex);
      }
    }

    #region struct

    /// <summary>
    /// 操作记录信息
    /// </summary>
    private class OpertionInfo
    {
      /// <summary>
      /// 被操作单元格的行
      /// </summary>
      private int _RowIndex;

      /// <summary>
      /// 被操作单元格的列
      /// </summary>
      private int _ColumnIndex;

      /// <summary>
      /// 被操作单元格的连通类型
      /// </summary>
      private CLinkType _LinkType;

      /// <summary>
      /// 被删除的单元格路径
      /// </summary>
      private Dictionary<string, Path> _RemovedPaths;

      /// <summary>
      /// 构造
      /// </summary>
      public OpertionInfo()
      {
        // Created here so AddOpertionInfo can add the removed lines directly.
        _RemovedPaths = new Dictionary<string, Path>();
      }

      public int RowIndex { get { return _RowIndex; } set { _RowIndex = value; } }
      public int ColumnIndex { get { return _ColumnIndex; } set { _ColumnIndex = value; } }
      public CLinkType LinkType { get { return _LinkType; } set { _LinkType = value; } }
      public Dictionary<string, Path> RemovedPaths { get { return _RemovedPaths; } set { _RemovedPaths = value; } }
    }

    #endregion    
  }  
}
