/*
 * Renders a tree menu from a DataTable as one prebuilt string of HTML and JavaScript. DataBind
 * reads rows by column position and builds one table per row, plus script variables. It stores the
 * result in strouttable, which Render writes out unchanged. The first request shows the top level,
 * emits the client functions and adds a hidden iframe. Expanding a node loads this page into that
 * iframe with parentid and ParentLevel, and that child request returns only a script that injects
 * the child rows into the parent page. DataBind must run before Render, or nothing is written.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;
namespace dmenu
{
	
	/// <summary>
	/// 构造查询条件的类
	/// </summary>
	public class DoString
	{
		public DoString()
		{
	
		}
	}

	/// <summary>
	/// 查询条件定义类
	/// </summary>
	public class Rule
	{
		public Rule()
		{
		}
	}


	[
	ToolboxDataAttribute("<{0}:dmenu runat=server></{0}:dmenu>"),
	DefaultProperty("Text")
	]
	public class Dmenu : System.Web.UI.WebControls.WebControl
	{
		/// <summary>
		/// Style for the DIV that shows the waiting text inside each hidden child row.
		/// </summary>
		private string stropenstyle = "style='BORDER-RIGHT: black 1px solid; PADDING-RIGHT: 2px; " +
			"BORDER-TOP: black 1px solid; PADDING-LEFT: 2px; PADDING-BOTTOM: 2px; " +
			"MARGIN-LEFT: 18px; BORDER-LEFT: black 1px solid; WIDTH: 100%; COLOR: black; " +
			"PADDING-TOP: 2px; BORDER-BOTTOM: black 1px solid; BACKGROUND-COLOR: lightyellow'";
		/// <summary>
		/// Raw attribute text placed inside each TABLE tag, so it must be valid HTML attributes.
		/// </summary>
		private string _Sty_Table = "style='WORD-BREAK: break-all' width='100%' border='0'";
		private string _Sty_OpenImg = "images/follow.gif";
		private string _Sty_CloseImg = "images/nofollow.gif";
		private string _Sty_UrlTarget = "mainFrame";
		private string _Sty_MouseoverBgcolor = "#CCCCCC";
		private string _Sty_Tr = "anign=center";
		private string _Sty_ClickedBgColor = "#333333";
		private string _Waiting_Text = "正在读取子菜单...";
		/// <summary>
		/// Repeated once per depth level in front of each row to indent it.
		/// </summary>
		private string _Sty_placeholder = "&nbsp;&nbsp;";
		private DataTable _DataTableSource;
		private bool _EnableShowNo = false;
		private string _Sty_Link ="";
		/// <summary>
		/// Output built by DataBind and written by Render; it stays empty when DataBind returns
		/// early.
		/// </summary>
		private string strouttable="";

		[
		DescriptionAttribute("链接的样式"),
		CategoryAttribute("样式设置"),
		Bindable(true)
		]
		public string Sty_Link
		{
			get
			{
				return _Sty_Link;
			}

			set
			{
				_Sty_Link = value;
			}
		}
		[
		DescriptionAttribute("表格的样式"),
		CategoryAttribute("样式设置"),
		Bindable(true)
		]
		public string Sty_Table
		{
			get
			{
				return _Sty_Table;
			}

			set
			{
				_Sty_Table = value;
			}
		}
		/// <summary>
		/// Columns are read by position: 0 id, 1 text, 2 parent id, 3 title, 4 link, 5 target, 7
		/// and 8 open and close images, 9 extra cell attributes. Ids and parent ids must be
		/// integers, as they go into filter expressions.
		/// </summary>
		[
		CategoryAttribute("Data"),
		Bindable(true),
		Description("数据源，只能是DataTable")
		]
		public DataTable DataTableSource
		{
			get
			{
				return _DataTableSource;
			}
			set
			{
				_DataTableSource = value;
			}
		}
		[
		CategoryAttribute("其它设置"),
		Bindable(true),
		Description("是否显示序号，默认为否")
		]
		public bool EnableShowNo
		{
			get
			{
				return _EnableShowNo;
			}
			set
			{
				_EnableShowNo = value;
			}
		}
		[
		DescriptionAttribute("设置鼠标移动时的背景颜色"),
		CategoryAttribute("样式设置"),
		Bindable(true)
		]
		public string Sty_MouseOverBgcolor
		{
			get
			{
				return _Sty_MouseoverBgcolor;
			}
			set
			{
				_Sty_MouseoverBgcolor = value;
			}
		}
		[
		DescriptionAttribute("设置菜单链接目标，如：_blank，当然也可以是一个窗口的名称"),
		CategoryAttribute("样式设置"),
		Bindable(true)
		]
		public string Sty_UrlTarget
		{
			get
			{
				return _Sty_UrlTarget;
			}
			set
			{
				_Sty_UrlTarget = value;
			}
		}
		[
		DescriptionAttribute("设置无法展开的菜单的图片文件链接地址"),
		CategoryAttribute("样式设置"),
		Bindable(true)
		]
		public string Sty_CloseImg
		{
			get
			{
				return _Sty_CloseImg ;
			}
			set
			{
				_Sty_CloseImg = value;
			}
		}
		[
		DescriptionAttribute("设置需要展开的菜单的图片文件链接地址"),
		CategoryAttribute("样式设置"),
		Bindable(true)
		]
		public string Sty_OpenImg
		{
			get
			{
				return _Sty_OpenImg;
			}
			set
			{
				_Sty_OpenImg = value;
			}
		}
		[
		DescriptionAttribute("设置子菜单前导空格的符号。默认为&nbsp;您也可以使用图片来设置前导空格"),
		CategoryAttribute("样式设置"),
		Bindable(true)
		]
		public string Sty_placeholder
		{
			get
			{
				return _Sty_placeholder ;
			}
			set
			{
				_Sty_placeholder  = value;
			}
		}
		[
		DescriptionAttribute("设置展开菜单时，将要显示的等待信息"),
		CategoryAttribute("其它设置"),
		Bindable(true)
		]
		public string Waiting_Text
		{
			get
			{
				return _Waiting_Text  ;
			}
			set
			{
				_Waiting_Text   = value;
			}
		}
		/// <summary>
		/// Written unquoted into each row's TD tag; a non-null column 9 replaces it for that row.
		/// </summary>
		[
		DescriptionAttribute("行样式设置，例如：class=tyclass 或者： align=center 。注意：本属性不接受双引号"),
		CategoryAttribute("样式设置"),
		Bindable(true)
		]
		public string Sty_TrStyle
		{
			get
			{
				return _Sty_Tr  ;
			}
			set
			{
				_Sty_Tr    = value;
			}
		}

		public override void DataBind()
		{
			string id="";
			string text="";
			string parent="";
			string title="";
			System.Text.StringBuilder tabledire = new System.Text.StringBuilder();
			string strjs="";
			bool ischild=false;
			int oldlevel = -1;
			string placeholderstring="";
			string strlink="";
			string parentid ="";

			//如果没有数据，返回空白
			if (_DataTableSource==null)
				return ;
			// Caption falls back to the column name when none is set, so this normally names the
			// parent column in RowFilter expressions.
			string parentcol = _DataTableSource.Columns[2].Caption ;
			if ((Page.Request.QueryString["parentid"])!=null)
			{
				// Single quotes are stripped, and the value must parse as an integer or no output
				// is built. The parsed number is written back, so only digits reach the filter.
				parentid   =Page.Request.QueryString["parentid"].Replace("\'","");
				int parentvalue;
				if (!int.TryParse(parentid, out parentvalue))
					return ;
				parentid = parentvalue.ToString();
				ischild=true;
			}
			if ((Page.Request.QueryString["ParentLevel"])!=null)
			{
				//层级不是数字，或深于表的行数，不对应任何行
				if (!int.TryParse(Page.Request.QueryString["ParentLevel"], out oldlevel) || oldlevel >= _DataTableSource.Rows.Count)
					return ;
			}
			// oldlevel holds the parent's depth, so children sit one level deeper. With no
			// ParentLevel it goes from -1 to 0 and top rows get no indent; ParentLevel=1 gives 2
			// placeholders, which is four &nbsp; with the default.
			oldlevel     =oldlevel+1;		
			if (oldlevel>0)
			{
				for (int iph=0;iph<oldlevel;iph++)
					placeholderstring+=_Sty_placeholder;
			}

			//如果没有数据，返回空白
			if ((_DataTableSource==null)||(_DataTableSource.Rows.Count<1))
				return ;
			DataView dv = new DataView(_DataTableSource);
			// The top level is the set of rows whose parent equals the smallest parent value in
			// the table, not a fixed root id.
			if (ischild==true)
				dv.RowFilter   = parentcol +"=" + parentid;
			else				
				dv.RowFilter =parentcol+"=min(" + parentcol  +")";


			for (int i=0;i<dv.Count ;i++)
			{
				string StrOpenImg = _Sty_OpenImg;
				string StrCloseImg =_Sty_CloseImg;
				string curTr = _Sty_Tr;
				// Columns 7, 8 and 9 override the images and cell attributes per row; DBNull keeps
				// the control's defaults.
				if (System.DBNull.Value !=dv[i][7])
					StrOpenImg=dv[i][7].ToString ();
				if (System.DBNull.Value !=dv[i][8])
					StrCloseImg=dv[i][8].ToString ();
				if (System.DBNull.Value !=dv[i][9])	
					curTr =" "+dv[i][9].ToString ();	
				
				id="";
				text="";
				parent="";
				title="";
				strlink = "";
				string curTarget = _Sty_UrlTarget;
				if (dv[i][0]!=System.DBNull.Value)
					id =dv[i][0].ToString ();
				if (dv[i][1]!=System.DBNull.Value)
					text=dv[i][1].ToString ();
				if (dv[i][2]!=System.DBNull.Value)
					parent=dv[i][2].ToString ();
				if (dv[i][3]!=System.DBNull.Value)
					title=dv[i][3].ToString ();
				if (dv[i][4]!=System.DBNull.Value)
					strlink=dv[i][4].ToString ();
				if (dv[i][5]!=System.DBNull.Value)
					curTarget=dv[i][5].ToString ();

				// The table's default view is used only to count this row's children. id must be
				// numeric or Convert.ToInt32 throws, and the filter stays set on the table
				// afterwards.
				_DataTableSource.DefaultView.RowFilter =  parentcol +"="+System.Convert.ToInt32(id);
				tabledire.Append(  "<TABLE " +_Sty_Table+">"+
					"<TR onmouseover='Dmenu_tr_onmouseover(this)' onmouseout='Dmenu_tr_onmouseout(this)'>");	
				strjs=strjs+"var openimg" +id+"='"+StrOpenImg +"';"+
					"var closeimg" +id+"='"+StrCloseImg +"';";
				// Rows with children get a clickable cell whose open image is marked loaded='no';
				// leaf rows show the close image and have no handler.
				if (_DataTableSource.DefaultView.Count>0)
				{
					tabledire.Append("<TD align='left' style='CURSOR: hand' onclick='dmenuloadThreadFollow("
						+ id +","+oldlevel + ")' "+curTr+">"+placeholderstring+
						"<IMG id='dmenufollowImg"+id+"' src='"+StrOpenImg+"' loaded='no'>");
					text="<span loaded='no'  style='CURSOR: hand'>"+ text +"</span>";
				}
				else
					tabledire.Append("<TD align='left' "+curTr +">"+ 
						placeholderstring+"<IMG id='dmenufollowImg"+id+"' src='"+StrCloseImg+"'>");

				// Numbering restarts at 1 on each level, because i counts only rows within this
				// filter.
				if (_EnableShowNo)
					tabledire.Append(System.Convert.ToString(i+1) +".");			
				string curLink = _Sty_Link;
				if (curLink!="")
					curLink=" "+ curLink;	
				// Without a link the text is plain, so clicking it only toggles children when its
				// cell carries the handler.
				if (strlink!="")
					tabledire.Append( "<A target="+curTarget+" href="  +
						strlink+" title='"+title+"'"
						+ curLink +">"+ text +"</A></TD></TR>");
				else
					tabledire.Append(text+"</TD></TR>");
				// Hidden placeholder row whose cell dmenufollowTd plus id later receives the child
				// rows; until then it shows the waiting text.
				tabledire.Append("<TR id='dmenufollow" +id+"' style='DISPLAY: none'>"+
					"<TD id='dmenufollowTd"+id+"'><DIV onclick=dmenuloadThreadFollow("+id+","+oldlevel +") "
					+stropenstyle+">"+_Waiting_Text+"</DIV></TD></TR></TABLE>");
			}

			
			// The child response runs inside the hidden iframe. It evaluates the new image
			// variables in the parent window and writes the rows into the parent's placeholder
			// cell. Backslashes are escaped first, so the later quote and newline escapes are not
			// doubled.
			if (ischild==true)
				strouttable = "<SCRIPT language=javascript>parent.eval(\"" + strjs+"\");"+
					"parent.dmenufollowTd"+parentid+".innerHTML="+"\""+tabledire.ToString().Replace("\\","\\\\").Replace("\"","\\\"").Replace("\r","\\r").Replace("\n","\\n")+"\";</SCRIPT>";
			else
			{
				// dmenuloadThreadFollow toggles the placeholder row and swaps the images. On the
				// first expand it points the hidden iframe at this page with parentid and
				// ParentLevel, so each node's children are fetched at most once per page load.
				this.strouttable="<SCRIPT language=javascript>"	+
					strjs+
					"function dmenuloadThreadFollow(t_id,b_id)"+
					"{var targetImg =eval('document.all.dmenufollowImg' + t_id);"+
					"var targetDiv =eval('document.all.dmenufollow' + t_id);"+
					"if ('object'==typeof(targetImg))"+
					"{if (targetDiv.style.display!='block')"+
					"{targetDiv.style.display='block';"+
					"targetImg.src=eval('closeimg' + t_id);"+
					"if (targetImg.loaded=='no')"+
					"{document.frames['hiddenframe'].location.replace('?parentid='+t_id + '&ParentLevel=' + b_id);"+
					"targetImg.loaded='yes';"+
					"}"+
					"}"+
					"else"+
					"{targetDiv.style.display='none';"+
					"targetImg.src=eval('openimg' + t_id);"+
					"targetImg.loaded='yes';"+
					"}"+
					"}"+
					"}"+
					"function Dmenu_tr_onmouseover(element) "+
					"{var oTR = element;"+
					"if(oTR != null && !eval(oTR.active))"+
				    "{oTR.style.backgroundColor ='" +_Sty_MouseoverBgcolor+"';}"+
					"}"+
					"function Dmenu_tr_onmouseout(element)"+
					"{var oTR = element;"+
					"if (oTR != null && !eval(oTR.active))"+
				 	"{oTR.style.backgroundColor = '';}"+
					"}"+
					"</SCRIPT>";
				// The zero-size iframe must keep the id hiddenframe, because the load function
				// looks it up by that name.
				this.strouttable=this.strouttable+
					tabledire.ToString()+
					"<br><IFRAME id=\"hiddenframe\" src=\"about:blank\" width=\"0\" height=\"0\"></IFRAME>";
			}
	
		}



		/// <summary>
		/// Writes only the prebuilt string; no tag of the WebControl itself is rendered.
		/// </summary>
		protected override void Render(HtmlTextWriter writer)
		{
			writer.Write(this.strouttable);								
		}

	}

}
