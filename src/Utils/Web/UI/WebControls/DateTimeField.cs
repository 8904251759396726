/*
 * Adds a date picker to a bound field. When a cell is initialized, an AjaxControlToolkit
 * CalendarExtender is attached to it, and unless UseExtenderFromButton is false, a Button,
 * ImageButton or LinkButton is created to open the popup. The appearance settings live in view
 * state, and their getters supply the defaults. The button style is the exception and is held in a
 * plain field. InitializeControl reads every setting at the moment it runs.
 */
using System;
using System.Collections.Generic;
using Utils.Web.UI.WebControls;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.Web.UI;
using System.Web;
using AjaxControlToolkit;

[assembly: WebResource("ZALVATIA.Web.Resources.Images.Calendar.png", "image/png")]
namespace Utils.Web.UI.WebControls
{
    public class DateTimeField : BoundField
    {
        /// <summary>
        /// Matches the resource name in the WebResource attribute above, so GetWebResourceUrl can
        /// resolve the default button image.
        /// </summary>
        static readonly string Calendar = "ZALVATIA.Web.Resources.Images.Calendar.png";

        /// <summary>
        /// 获取或设置是否使用弹出窗口按钮
        /// </summary>
        [Category("Appearance"), DefaultValue(true),
        Localizable(true), Bindable(true)]
        public bool UseExtenderFromButton
        {
            get
            {
                object wanttouse = ViewState["UseExtenderFromButton"];
                // A missing view state entry means true, matching the DefaultValue attribute.
                return null == wanttouse ? true : (bool)wanttouse;
            }
            set
            {
                ViewState["UseExtenderFromButton"] = value;
            }
        }

        /// <summary>
        /// 获取或设定弹出窗口按钮的样式
        /// </summary>
        [Category("Appearance"), DefaultValue(ButtonType.Image),
         Localizable(true), Bindable(true)]
        public ButtonType ExtenderButtonType
        {
            get
            {
                object button = ViewState["ExtenderButtonType"];
                if (button != null)
                    return (ButtonType)button;

                return ButtonType.Image;
            }
            set
            {
                ViewState["ExtenderButtonType"] = value;
            }
        }

        /// <summary>
        /// 获取或设定弹出窗口按钮URL
        /// </summary>
        [Category("Appearance"), Localizable(true), Bindable(true)]
        public string ExtenderImageUrl
        {
            get
            {
                string s = (string)ViewState["ExtenderImageUrl"];
                // Without a stored URL, the embedded image URL is built through Control.Page, so
                // the field must then belong to a control that is on a page.
                return ((s != null) ? s : Control.Page.ClientScript.GetWebResourceUrl(this.GetType(),Calendar));
            }
            set
            {
                ViewState["ExtenderImageUrl"] = value;
            }
        }

        /// <summary>
        /// 获取或设定弹出窗口按钮文本（弹出窗口按钮样式为ImageType时无效）
        /// </summary>
        [Bindable(true),
            Category("Appearance"),
            DefaultValue(""),
            Localizable(true)]
        public string ExtenderText
        {
            get
            {
                string s = (string)ViewState["ExtenderText"];
                return ((s != null) ? s : String.Empty);
            }
            set
            {
                ViewState["ExtenderText"] = value;
            }
        }

        /// <summary>
        /// Kept in a field, not in view state, which cannot serialize a Style.
        /// </summary>
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public Style ExtenderButtonStyle
        {
            get
            {
                // Created on first read, so InitializeControl can merge it even when no style was
                // declared in markup.
                return _extenderButtonStyle ?? (_extenderButtonStyle = new Style());
            }
            set
            {
                _extenderButtonStyle = value;
            }
        }
        private Style _extenderButtonStyle;

        protected override void InitializeControl(DataControlFieldCell cell)
        {
            base.InitializeControl(cell);
            CalendarExtender ext = new CalendarExtender();
            // Both IDs start as the field's ID, so without a separate button the popup opens from
            // the target itself.
            ext.TargetControlID = ID;
            ext.PopupButtonID = ID;
            // DataFormatString is taken to have the shape "{0:format}". For "{0:yyyy-MM-dd}",
            // dropping three characters leaves "yyyy-MM-dd}", and trimming the braces leaves
            // "yyyy-MM-dd". An empty format keeps the extender's default.
            ext.Format = DataFormatString.IsNullOrEmpty() ? ext.Format : DataFormatString.Remove(0, 3).Trim(new char[] { '{', '}' });

            if (UseExtenderFromButton)
            {
                WebControl btnExtender = null;
                switch (ExtenderButtonType)
                {
                    case ButtonType.Button:
                        btnExtender = new Button();
                        (btnExtender as Button).Text = ExtenderText;
                        break;
                    case ButtonType.Image:
                        btnExtender = new ImageButton();
                        (btnExtender as ImageButton).ImageUrl = ExtenderImageUrl;
                        break;
                    case ButtonType.Link:
                        btnExtender = new LinkButton();
                        (btnExtender as LinkButton).Text = ExtenderText;
                        break;
                }
                (btnExtender as IButtonControl).CausesValidation = false;
                // The button ID is the field ID plus a fixed suffix. The extender is pointed at
                // that ID next, so the popup opens from the button.
                btnExtender.ID = ID + "btnExtener";
                // MergeStyle copies only the style settings the button has not already set.
                btnExtender.MergeStyle(ExtenderButtonStyle);
                ext.PopupButtonID = btnExtender.ID;
                cell.Controls.Add(btnExtender);
            }
            // The extender is added after any button, whichever branch ran.
            cell.Controls.Add(ext);
        }
    }
}
