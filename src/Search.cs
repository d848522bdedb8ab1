/*
 * Builds search URLs and SQL WHERE fragments for ASP.NET Web Forms pages, reading the current
 * request through HttpContext.Current. On one request, controls whose IDs contain "fm_" are walked
 * and their values written as a query string; on the next, query keys containing "fm_" are turned
 * back into conditions by a sub-prefix and, in the overloads given controls, copied back into
 * those controls. Other helpers rebuild the current query string with one key replaced and put the
 * page's absolute URL in front of it.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Runtime.CompilerServices;

namespace Common
{
    public class Search
    {
        //替换当前QueryString中的某一个值，并生成新的QueryString
        //uses by:  <a href="<%=Search.ReplaceQueryField("regionid", regionid)%>">
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ReplaceQueryField(string Key, string Value)
        {
            // Every pair is written with a leading '&' and the first character is cut at the end.
            // Keys match case-insensitively and keep their own casing: with query
            // "RegionId=3&page=2", ("regionid","5") gives "RegionId=5&page=2" and ("city","x")
            // gives "RegionId=3&page=2&city=x".
            string _returnstr = "";
            NameValueCollection _c = HttpContext.Current.Request.QueryString;
            bool _flag = false;
            foreach (string k in _c.AllKeys)
            {
                if (!string.IsNullOrEmpty(k))
                {
                    // A key repeated in the query reads back comma-joined, so "a=1&a=2" is written
                    // once as "a=1%2c2".
                    string v = _c[k];
                    if (k.ToLower() == Key.ToLower())
                    {
                        _returnstr += "&" + HttpUtility.UrlEncode(k) + "=" + HttpUtility.UrlEncode(Value);
                        _flag = true;
                    }
                    else
                    {
                        _returnstr += "&" + HttpUtility.UrlEncode(k) + "=" + HttpUtility.UrlEncode(v);
                    }
                }
            }
            // At this point the string always holds at least the Key pair, so the trim below
            // always runs.
            if (!_flag)
                _returnstr += "&" + HttpUtility.UrlEncode(Key) + "=" + HttpUtility.UrlEncode(Value);
            //返回QueryString
            if (_returnstr.Length > 0)
            {
                _returnstr = _returnstr.Substring(1, _returnstr.Length - 1);
            }
            return _returnstr;
        }

        //替换当前QueryString中的某一个值，并生成新的QueryString
        //不替换Extra中的值
        //uses by:  <a href="<%=Search.ReplaceQueryField("regionid", regionid)%>">
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ReplaceQueryField(string Key, string Value, StringCollection Extra)
        {
            //Extra中指定的字段，转换成小写
            for (int i = 0; i < Extra.Count; i++)
            {
                // The caller's collection is lowercased in place, and the lookups below compare it
                // with lowercased keys.
                Extra[i] = Extra[i].ToLower();
            }

            string _returnstr = "";
            NameValueCollection _c = HttpContext.Current.Request.QueryString;
            bool _flag = false;
            foreach (string k in _c.AllKeys)
            {
                // A bare token without '=' has a null key; it is left out, as in the overload above.
                if (string.IsNullOrEmpty(k))
                    continue;
                string v = _c[k];
                // Keys listed in Extra are left out of the result entirely. With Extra {"page"}
                // and query "regionid=3&page=2", ("regionid","5") gives "regionid=5"; ("page","9")
                // gives "regionid=3&page=9", since the skipped key never sets _flag and is
                // appended again.
                if (!Extra.Contains(k.ToLower()))
                {
                    if (k.ToLower() == Key.ToLower())
                    {
                        _returnstr += "&" + HttpUtility.UrlEncode(k) + "=" + HttpUtility.UrlEncode(Value);
                        _flag = true;
                    }
                    else
                    {
                        _returnstr += "&" + HttpUtility.UrlEncode(k) + "=" + HttpUtility.UrlEncode(v);
                    }
                }
            }
            if (!_flag)
                _returnstr += "&" + HttpUtility.UrlEncode(Key) + "=" + HttpUtility.UrlEncode(Value);
            //返回QueryString
            if (_returnstr.Length > 0)
            {
                _returnstr = _returnstr.Substring(1, _returnstr.Length - 1);
            }
            return _returnstr;
        }

        //取得当前页的绝对地址，带QueryString（queryDetail.aspx?regionid=5&das=sdsad）
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetFullSearchUrl(string Key, string Value)
        {
            // Query and fragment of the current URL are dropped and replaced by the rebuilt query
            // string, added after '?' only when StringPlus.IsNotNull accepts it.
            string _returnstr = GetAbsoluteUrl();
            string _toadd = ReplaceQueryField(Key, Value);
            if (StringPlus.IsNotNull(_toadd))
            {
                _returnstr = _returnstr + "?" + _toadd;
            }
            return _returnstr;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetAbsoluteUrl()
        {
            var uri = HttpContext.Current.Request.Url;
            string result = "";
            result = result + uri.Scheme + "://";
            result += uri.Authority;
            result += uri.AbsolutePath;
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetFullSearchUrl(NameValueCollection keyValues)
        {
            string _returnstr = GetAbsoluteUrl();

            return _returnstr;
        }

        //取得当前页的绝对地址，带QueryString（queryDetail.aspx?regionid=5&das=sdsad）
        //Extra参数指定后，不会替换掉Extra参数（不管有没有存在）
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetFullSearchUrl(string Key, string Value, StringCollection Extra)
        {
            string _returnstr = GetAbsoluteUrl();
            // Passes Extra on, so those keys vanish from the URL and the caller's Extra comes back
            // lowercased.
            string _toadd = ReplaceQueryField(Key, Value, Extra);
            if (StringPlus.IsNotNull(_toadd))
            {
                _returnstr = _returnstr + "?" + _toadd;
            }
            return _returnstr;
        }

        //取得页面搜索参数
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetFullSearchUrl(Page fm)
        {
            var result = "";

            // The '?' is added even when no control holds a value, leaving the URL ending in '?'.
            result = GetAbsoluteUrl() + "?" + GetSearchString(fm);

            return result;
        }

        //取得页面搜索参数
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetSearchString(Page fm)
        {
            string result = "";
            ArrayList _array = new ArrayList();
            ControlCollection _cc = fm.Controls;
            // Pairs come out in the depth-first order of the control tree and are joined with '&',
            // the leading one removed below.
            GetSearchParam(_cc, ref _array);
            if (_array != null)
            {
                foreach (string r in _array)
                {
                    result = result + "&" + r;
                }
            }
            if (result.Length > 0)
            {
                result = result.Remove(0, 1);
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetUrlFileName()
        {
            // The last '/' segment is taken, so "/admin/list.aspx" gives "list.aspx" and a path
            // ending in '/' gives an empty string.
            string[] _tempstr = HttpContext.Current.Request.FilePath.Split('/');
            string _resultstr = _tempstr[_tempstr.Length - 1];
            return _resultstr;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void GetSearchParam(ControlCollection cc, ref ArrayList resultstr)
        {
            foreach (Control item in cc)
            {
                var controlid = item.ID;

                if (controlid != null)
                {
                    // Contains matches "fm_" anywhere in the ID, not just at its start. Types are
                    // compared by exact runtime name, so a subclass of DropDownList or TextBox is
                    // not read, and empty values add nothing. A TextBox "fm_ts_Name" holding "abc"
                    // adds "fm_ts_Name=abc", the ID left unencoded.
                    if (controlid.Contains("fm_"))
                    {
                        switch (item.GetType().Name)
                        {
                            case "DropDownList":
                                if (((DropDownList)item).SelectedValue != "")
                                {
                                    resultstr.Add(((DropDownList)item).ID + "=" + HttpUtility.UrlEncode(StringPlus.SafeStr(((DropDownList)item).SelectedValue)));
                                }
                                break;
                            case "TextBox":
                                if (((TextBox)item).Text != "")
                                {
                                    resultstr.Add(((TextBox)item).ID + "=" + HttpUtility.UrlEncode(StringPlus.SafeStr(((TextBox)item).Text)));
                                }
                                break;
                        }
                    }
                }

                // Children are searched for every control, matched or not, so controls nested in
                // panels or other containers are covered.
                var ccc = item.Controls;
                if (ccc.Count > 0)
                {
                    GetSearchParam(ccc, ref resultstr);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void GetSearchParamFromQueryString(ref ArrayList resultstr, ControlCollection ccc)
        {
            NameValueCollection _c = HttpContext.Current.Request.QueryString;

            // Each distinct key is read once; a repeated key's value arrives comma-joined.
            foreach (string r in _c.AllKeys)
            {
                string controlidstr = StringPlus.SafeStr(r);
                if (controlidstr != null && controlidstr.Contains("fm_"))
                {
                    // The control is filled from the full key, before "fm_" is stripped and
                    // whatever the value, so key "fm_Name" fills control "fm_Name", and key
                    // "fm_Name_tb" fills it too.
                    FillValueInControl(controlidstr, _c[r], ref ccc);
                    // Replace removes every "fm_", and the sub-prefix tests use Contains, checked
                    // in the order ts_, tf_, rq_, rqe_, rmqe_. So "fm_posts_count" counts as a ts_
                    // key and becomes "poscount".
                    controlidstr = controlidstr.Replace("fm_", "");

                    // With column "Price" and value "10": ts_ gives "Price like '%10%'", tf_ gives
                    // "Price like '10%'", rq_ gives "Price=" plus unquoted StringPlus.SafeStrN
                    // output, rqe_ gives "Price>= '10'", rmqe_ gives "Price<= '10'", and no
                    // sub-prefix gives "Price= '10'".
                    if (controlidstr.Contains("ts_"))
                    {
                        controlidstr = controlidstr.Replace("ts_", "");
                        // IsColumnName gates every fragment, so a key whose remaining name holds a
                        // space, quote or bracket adds nothing.
                        if (IsColumnName(controlidstr))
                        {
                            resultstr.Add(controlidstr + " like '%" + StringPlus.SafeStr(_c[r]) + "%'");
                        }
                    }
                    else if (controlidstr.Contains("tf_"))
                    {
                        controlidstr = controlidstr.Replace("tf_", "");
                        if (IsColumnName(controlidstr))
                        {
                            resultstr.Add(controlidstr + " like '" + StringPlus.SafeStr(_c[r]) + "%'");
                        }
                    }
                    else if (controlidstr.Contains("rq_"))
                    {
                        // An empty rq_ value adds no condition, while ts_, tf_ and plain keys
                        // still add one for an empty value when the column name passes.
                        if (_c[r] != string.Empty)
                        {
                            controlidstr = controlidstr.Replace("rq_", "");
                            if (IsColumnName(controlidstr))
                            {
                                resultstr.Add(controlidstr + "=" + StringPlus.SafeStrN(_c[r]));
                            }
                        }
                    }
                    else if (controlidstr.Contains("rqe_"))
                    {
                        // Range bounds are added only when PageValidate.IsIntOrDecimal accepts the
                        // value; the overload without controls uses PageValidate.IsDecimal
                        // instead.
                        if (PageValidate.IsIntOrDecimal(_c[r]))
                        {
                            controlidstr = controlidstr.Replace("rqe_", "");
                            if (IsColumnName(controlidstr))
                            {
                                resultstr.Add(controlidstr + ">= '" + StringPlus.SafeStr(_c[r]) + "'");
                            }
                        }
                    }
                    else if (controlidstr.Contains("rmqe_"))
                    {
                        if (PageValidate.IsIntOrDecimal(_c[r]))
                        {
                            controlidstr = controlidstr.Replace("rmqe_", "");
                            if (IsColumnName(controlidstr))
                            {
                                resultstr.Add(controlidstr + "<= '" + StringPlus.SafeStr(_c[r]) + "'");
                            }
                        }
                    }
                    else
                    {
                        if (IsColumnName(controlidstr))
                        {
                            resultstr.Add(controlidstr + "= '" + StringPlus.SafeStr(_c[r]) + "'");
                        }
                    }
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void GetSearchParamFromQueryString(ref ArrayList resultstr)
        {
            // Same key-to-condition mapping as the overload above, but no control is filled.
            NameValueCollection _c = HttpContext.Current.Request.QueryString;

            foreach (string r in _c.AllKeys)
            {
                string controlidstr = StringPlus.SafeStr(r);
                if (controlidstr != null && controlidstr.Contains("fm_"))
                {
                    controlidstr = controlidstr.Replace("fm_", "");

                    if (controlidstr.Contains("ts_"))
                    {
                        controlidstr = controlidstr.Replace("ts_", "");
                        if (IsColumnName(controlidstr))
                        {
                            resultstr.Add(controlidstr + " like '%" + StringPlus.SafeStr(_c[r]) + "%'");
                        }
                    }
                    else if (controlidstr.Contains("tf_"))
                    {
                        controlidstr = controlidstr.Replace("tf_", "");
                        if (IsColumnName(controlidstr))
                        {
                            resultstr.Add(controlidstr + " like '" + StringPlus.SafeStr(_c[r]) + "%'");
                        }
                    }
                    else if (controlidstr.Contains("rq_"))
                    {
                        if (_c[r] != string.Empty)
                        {
                            controlidstr = controlidstr.Replace("rq_", "");
                            if (IsColumnName(controlidstr))
                            {
                                resultstr.Add(controlidstr + "=" + StringPlus.SafeStrN(_c[r]));
                            }
                        }
                    }
                    else if (controlidstr.Contains("rqe_"))
                    {
                        if (PageValidate.IsDecimal(_c[r]))
                        {
                            controlidstr = controlidstr.Replace("rqe_", "");
                            if (IsColumnName(controlidstr))
                            {
                                resultstr.Add(controlidstr + ">= '" + StringPlus.SafeStr(_c[r]) + "'");
                            }
                        }
                    }
                    else if (controlidstr.Contains("rmqe_"))
                    {
                        if (PageValidate.IsDecimal(_c[r]))
                        {
                            controlidstr = controlidstr.Replace("rmqe_", "");
                            if (IsColumnName(controlidstr))
                            {
                                resultstr.Add(controlidstr + "<= '" + StringPlus.SafeStr(_c[r]) + "'");
                            }
                        }
                    }
                    else
                    {
                        if (IsColumnName(controlidstr))
                        {
                            resultstr.Add(controlidstr + "= '" + StringPlus.SafeStr(_c[r]) + "'");
                        }
                    }
                }
            }
        }

        private static bool IsColumnName(string name)
        {
            // Accepts only non-empty names of letters, digits, '_' and '.': "t.Price" passes,
            // "Price desc" fails on its space. char.IsLetterOrDigit counts any Unicode letter, not
            // only ASCII.
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }
            foreach (char ch in name)
            {
                if (!char.IsLetterOrDigit(ch) && ch != '_' && ch != '.')
                {
                    return false;
                }
            }
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetSearchString(string Tabname, Page fm)
        {
            // Each fragment is appended after " and "; with Tabname "News" and query
            // "fm_ts_Title=abc" the result is " where NewsId=Id  and Title like '%abc%'". Tabname
            // is inserted as given.
            string result = " where " + Tabname + "Id=Id ";
            ArrayList _array = new ArrayList();
            ControlCollection _cc = fm.Controls;
            // Passing the page's controls also copies each fm_ value back into the matching
            // control.
            GetSearchParamFromQueryString(ref _array, _cc);
            if (_array != null)
            {
                foreach (string r in _array)
                {
                    result = result + " and " + r;
                }
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetSearchString(string Tabname)
        {
            string result = " where " + Tabname + "Id=Id ";
            ArrayList _array = new ArrayList();
            GetSearchParamFromQueryString(ref _array);
            if (_array != null)
            {
                foreach (string r in _array)
                {
                    result = result + " and " + r;
                }
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetSearchString()
        {
            // The constant 1=1 condition lets every fragment start with " and "; with no fm_ keys
            // the result is just " where 1=1 ".
            string result = " where 1=1 ";
            ArrayList _array = new ArrayList();
            GetSearchParamFromQueryString(ref _array);
            if (_array != null)
            {
                foreach (string r in _array)
                {
                    result = result + " and " + r;
                }
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetSearchString(ControlCollection controls)
        {
            string result = " where 1=1 ";
            ArrayList _array = new ArrayList();
            // Refills the given controls, as the Page overload does.
            GetSearchParamFromQueryString(ref _array, controls);
            if (_array != null)
            {
                foreach (string r in _array)
                {
                    result = result + " and " + r;
                }
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool FillValueInControl(string FieldName, string FieldValue, ref ControlCollection CCC)
        {
            // The search is depth-first and stops at the first control whose ID matches, returning
            // true up the recursion; a match's own children are not searched. A null ID is
            // compared as "", and the match ignores case.
            foreach (Control item in CCC)
            {
                string id = "";
                if (item.ID != null)
                {
                    id = item.ID;
                }

                if (FieldName.ToLower() == id.ToLower() || FieldName.ToLower() == (id.ToLower() + "_tb"))
                {

                    switch (item.GetType().Name)
                    {
                        case "DropDownList":
                            // Setting a value missing from a filled list throws, so it is set only
                            // when the list has it or is empty; an empty list keeps the value
                            // until items are bound.
                            if (((DropDownList)item).Items.Count == 0 || ((DropDownList)item).Items.FindByValue(FieldValue) != null)
                                ((DropDownList)item).SelectedValue = FieldValue;
                            break;
                        case "RadioButtonList":
                            if (((RadioButtonList)item).Items.Count == 0 || ((RadioButtonList)item).Items.FindByValue(FieldValue) != null)
                                ((RadioButtonList)item).SelectedValue = FieldValue;
                            break;
                        case "TextBox":
                            ((TextBox)item).Text = FieldValue;
                            break;
                        case "Label":
                            // A Label renders its text as it is, so the value is encoded first.
                            ((Label)item).Text = HttpUtility.HtmlEncode(FieldValue);
                            break;
                        case "HiddenField":
                            ((HiddenField)item).Value = FieldValue;
                            break;
                        case "CheckBox":
                            bool isChecked;
                            // bool.TryParse takes only "true" or "false" in any case, so "on" or
                            // "1" leaves the box unchanged.
                            if (bool.TryParse(FieldValue, out isChecked))
                                ((CheckBox)item).Checked = isChecked;
                            break;
                        case "CheckBoxList":

                            // Comma-split values select matching items, such as "2,5" selecting
                            // the items valued 2 and 5; items already selected are never cleared.
                            string[] arr = FieldValue.Split(',');
                            for (var i = 0; i < ((CheckBoxList)item).Items.Count; i++)
                            {
                                foreach (string value in arr)
                                {
                                    if (((CheckBoxList)item).Items[i].Value == value)
                                    {
                                        ((CheckBoxList)item).Items[i].Selected = true;
                                    }
                                }
                            }

                            break;
                        case "Image":

                            ((Image)item).ImageUrl = FieldValue;

                            break;
                        default:
                            break;
                    }

                    // A control of an unlisted type still counts as found, so a later control with
                    // the same ID is not filled.
                    return true;
                }
                else
                {
                    var subccc = item.Controls;
                    if (subccc.Count > 0)
                    {
                        if (FillValueInControl(FieldName, FieldValue, ref subccc))
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetControlValue(object sender, string controlid)
        {
            // sender must be a LinkButton; the HiddenField is looked up through the button's
            // parent, and a missing id makes hfValue null so reading Value throws.
            LinkButton _btn = (LinkButton)sender;
            HiddenField hfValue = (HiddenField)_btn.Parent.FindControl(controlid);
            return hfValue.Value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetRepeaterControlValue(object sender, string controlid)
        {
            LinkButton _btn = (LinkButton)sender;
            // FindControl on the button, which is not a naming container, searches the button's
            // naming container, such as its repeater item.
            HiddenField hfValue = (HiddenField)_btn.FindControl(controlid);
            return hfValue.Value;
        }
    }
}
