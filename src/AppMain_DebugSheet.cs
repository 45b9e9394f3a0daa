/*
 * Renders the table stored under the key "ᴁ Current Table" as a grid of HTML buttons, one per
 * cell, inside a scrolling div. Row 1 holds the column header texts, and each table row appears
 * one row lower. A left column shows row numbers and a top row shows the labels from
 * aeCore.IndexToLetters. The grid is padded to at least 20 by 20 and cut back to no more than 5000
 * body cells. A per-column code picks which column store a cell's text comes from and how it is
 * formatted. Each clickable cell passes its letter-and-number reference to the CellClick callback,
 * so the parent decides what a click does.
 */
using System;
using Microsoft.Maui.Controls;
using Microsoft.AspNetCore.Components.WebView;
using System.Linq;
using MimeKit;
using Syncfusion.Blazor;
using Microsoft.AspNetCore.Components.Sections;
using System.IO.Compression;
using CommunityToolkit.Maui.Core;

namespace PririTia;

    /// <summary>
    /// Holds no data of its own: every render reads the shared table again, so a re-render after
    /// the table changes shows the new data. CellClick is the only way the grid reports anything
    /// back to its parent.
    /// </summary>
    public class AppMain_DebugSheet : Microsoft.AspNetCore.Components.ComponentBase
    {

        /// <summary>
        /// Receives a reference made of the IndexToLetters label followed by the displayed row
        /// number, where row 1 is the header row and table row 0 is shown as row 2. Cells in the
        /// trailing filler column and the last filler row have no handler and never invoke it.
        /// </summary>
        [Microsoft.AspNetCore.Components.Parameter]
        public Microsoft.AspNetCore.Components.EventCallback<string> CellClick { get; set; }

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            // The lookup runs on every render, and the key must match the stored key exactly as
            // written.
            var table = aeCore.AekvXk.Aex9w8w0y.Ae7xW7w0w["ᴁ Current Table"];
            // Upper bound on rows × columns in the body. The 20 × 20 padding gives only 400 cells,
            // so padding alone never exceeds this cap.
            var maxCells = 5000;
            // Ae2xw3gb is used as the table's row count and Aejk8zw as its list of header texts.
            // The local rows and columns are padded and capped below, while the per-cell checks
            // still compare against table.Ae2xw3gb, so padded rows stay blank.
            var rows = table.Ae2xw3gb;
            var columns = table.Aejk8zw.Count();

            // An empty table shows only the message, with no grid or buttons, even when it has
            // header texts.
            if (rows == 0)
            {
                __builder.AddMarkupContent(0, @"<div style=""height:calc(100vh - 145px);""><i style=""margin:20px;"">No Records Found</i></div>");
            }
            else {

                // Small tables are padded so the grid always has at least 20 columns and 20 rows;
                // the added cells render blank.
                if (columns < 20) columns = 20;
                if (rows < 20) rows = 20;
                // Caps the body at 5000 cells: columns first to 5000 / 20 = 250, then rows to 5000
                // / columns using integer division. For 30 columns and 1000 rows, 30000 > 5000,
                // columns stay 30 and rows become 5000 / 30 = 166. For 300 columns and 10 rows,
                // rows pad to 20, columns drop to 250, and 250 × 20 = 5000 fits. Once the product
                // exceeds the cap, the row cut always brings it to 5000 or below.
                if (rows * columns > maxCells) {

                    if (columns > maxCells / 20)
                    {
                        columns = maxCells / 20;
                    }
                    if (rows > maxCells / columns)
                    {
                        rows = maxCells / columns;
                    }
                }

                //begin div
                __builder.OpenElement(1, "div");
                // Sequence numbers mark code positions for Blazor's render-tree diffing, so the
                // loops below reuse the same number on every pass. Each number must stay fixed for
                // its call site and unique within this method.
                __builder.AddAttribute(2, "style", "grid-row:1;grid-column:1;height: 100%;width:calc(100vw - 250px);overflow-y: auto;");
                //begin table
                __builder.OpenElement(3, "table");
                __builder.AddAttribute(4, "style", "display:block; height:calc(100vh - 145px); overflow:auto;background-color: whitesmoke;border-spacing: 0;table-layout: fixed;");
                //begin tr
                __builder.OpenElement(5, "tr");
                // Corner cell above the row-number column.
                __builder.AddMarkupContent(6, @"<td class=""sheet1-left"">&nbsp;</td>");
                // Runs columns + 1 times, one label more than the body columns, so the header also
                // covers the trailing filler cell of each body row. Together with the corner,
                // every row has columns + 2 cells.
                for (var col = 0; col < columns + 1; col++) {
                    //begin td
                    __builder.OpenElement(7, "td");
                    __builder.AddAttribute(8, "class", "sheet1-top");
                    __builder.AddContent(9, aeCore.IndexToLetters(col));
                    //close td
                    __builder.CloseElement();
                }
                //close tr
                __builder.CloseElement();
                __builder.AddMarkupContent(10, "\r\n\r\n            \r\n            ");

                //begin tr
                __builder.OpenElement(11, "tr");
                __builder.AddMarkupContent(12, @"<td class=""sheet1-left"">1</td>");
                // Row 1 shows the table's header texts. Columns beyond the real header count,
                // which exist only because of padding, get a clickable blank button with the same
                // reference pattern.
                for (int col = 0; col < columns; col++) {

                    // Declared inside the loop so each onclick lambda captures its own reference.
                    // If it were declared outside the loop, every button would report the last
                    // value.
                    var cellref = aeCore.IndexToLetters(col) + "1";
                    if (col < table.Aejk8zw.Count)
                    {
                        string catext = table.Aejk8zw[col];
                        //begin td
                        __builder.OpenElement(13, "td");
                        __builder.AddAttribute(14, "class", "sheet1-cell");
                        //begin button
                        __builder.OpenElement(15, "button");
                        __builder.AddAttribute(16, "class", "aeb");
                        __builder.AddAttribute<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(17, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => CellClick.InvokeAsync(cellref)));
                        __builder.AddContent(18, catext);
                        //close button
                        __builder.CloseElement();
                        //close td
                        __builder.CloseElement();
                    }
                    else
                    {
                        //begin td
                        __builder.OpenElement(19, "td");
                        __builder.AddAttribute(20, "class", "sheet1-cell");
                        //begin button
                        __builder.OpenElement(21, "button");
                        __builder.AddAttribute(22, "class", "aeb");
                        __builder.AddAttribute<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(23, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => CellClick.InvokeAsync(cellref)));
                        __builder.AddContent(24, "\u00A0");
                        //close button
                        __builder.CloseElement();
                        //close td
                        __builder.CloseElement();
                    }
                }
                // The trailing filler cell is fixed markup with no onclick, so clicking it raises
                // nothing.
                __builder.AddMarkupContent(25, "<td class=\"sheet1-cell\"><button class=\"aeb\">&nbsp;</button></td>");
                //close tr
                __builder.CloseElement();

                // rows is the padded and capped count here. Body row r is labelled r + 2 because
                // row 1 is the header row.
                for (int row = 0; row < rows; row++) {
                    //begin tr
                    __builder.OpenElement(26, "tr");
                    //begin td
                    __builder.OpenElement(27, "td");
                    __builder.AddAttribute(28, "class", "sheet1-left");
                    __builder.AddContent(29, (row + 2).ToString());
                    //close td
                    __builder.CloseElement();

                    for (int col = 0; col < columns; col++) {

                        var cellref = aeCore.IndexToLetters(col) + (row + 2).ToString();

                        // Ae3xzj4x[col] selects the column store to read: 1 reads strings from
                        // Aex1xZK, 2 nullable numbers from AeJ6bzg, 3 values from Ae6xj8wV
                        // formatted as dates, and 10 one string per column from AeJ5kqX. Padded
                        // rows past table.Ae2xw3gb, columns with no Ae3xzj4x entry, and any other
                        // code fall through to the blank cell at the end.
                        if (row < table.Ae2xw3gb && col < table.Ae3xzj4x.Count && table.Ae3xzj4x[col] == 1)
                        {
                            var thvalue = table.Aex1xZK[col][row];
                            // Null, empty or whitespace-only text is shown as a non-breaking
                            // space, the same content every blank cell uses.
                            if (string.IsNullOrWhiteSpace(thvalue))
                            {
                                //begin td
                                __builder.OpenElement(30, "td");
                                __builder.AddAttribute(31, "class", "sheet1-cell");
                                //begin button
                                __builder.OpenElement(32, "button");
                                __builder.AddAttribute(33, "class", "aeb");
                                __builder.AddAttribute<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(34, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => CellClick.InvokeAsync(cellref)));
                                __builder.AddContent(35, "\u00A0");
                                //close button
                                __builder.CloseElement();
                                //close td
                                __builder.CloseElement();
                            }
                            else
                            {
                                //begin td
                                __builder.OpenElement(36, "td");
                                __builder.AddAttribute(37, "class", "sheet1-cell");
                                //begin button
                                __builder.OpenElement(38, "button");
                                __builder.AddAttribute(39, "class", "aeb");
                                __builder.AddAttribute<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(40, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => CellClick.InvokeAsync(cellref)));
                                __builder.AddContent(41, thvalue);
                                //close button
                                __builder.CloseElement();
                                //close td
                                __builder.CloseElement();
                            }
                        }
                        else if (row < table.Ae2xw3gb && col < table.Ae3xzj4x.Count && table.Ae3xzj4x[col] == 2)
                        {
                            var daText = table.AeJ6bzg[col][row];
                            //if the value is null, then just show a blank cell
                            if (daText == null)
                            {
                                //begin td
                                __builder.OpenElement(42, "td");
                                __builder.AddAttribute(43, "class", "sheet1-cell");
                                //begin button
                                __builder.OpenElement(44, "button");
                                __builder.AddAttribute(45, "class", "aeb");
                                __builder.AddAttribute<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(46, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => CellClick.InvokeAsync(cellref)));
                                __builder.AddContent(47, "\u00A0");
                                //close button
                                __builder.CloseElement();
                                //close td
                                __builder.CloseElement();
                            }
                            else
                            {
                                double? value = daText;
                                double threshold = (double)100000;
                                // Values of 100000 or more are cast to long, which drops the
                                // fraction without rounding, so 123456.78 shows as 123456.
                                if (value >= threshold && value != null)
                                {
                                    //if the value is so big it needs no decimals, truncate them and make it right aligned
                                    string StrText = ((long)daText.Value).ToString();
                                    //begin td
                                    __builder.OpenElement(48, "td");
                                    __builder.AddAttribute(49, "class", "sheet1-cell");
                                    //begin button
                                    __builder.OpenElement(50, "button");
                                    // Number cells add class aen to aeb, date cells add aed and
                                    // code-10 cells add aef; text and blank cells carry aeb alone.
                                    __builder.AddAttribute(51, "class", "aeb aen");
                                    __builder.AddAttribute<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(52, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => CellClick.InvokeAsync(cellref)));
                                    __builder.AddContent(53, StrText);
                                    //close button
                                    __builder.CloseElement();
                                    //close td
                                    __builder.CloseElement();
                                }
                                else
                                {
                                    //in all other cases, just show up to 7 chars in total and make it right aligned
                                    double number = (double)daText;
                                    string StrText = number.ToString();
                                    // Smaller values are cut to their first 7 characters with no
                                    // rounding, but the whole integer part is always kept. For
                                    // example 3.14159265 shows as "3.14159", and -0.000123 shows
                                    // as "-0.0001". Exponent forms such as 1E-07 are shown whole.
                                    // Values below 100000, including negatives, all take this path.
                                    int dot = StrText.IndexOf(System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator);
                                    // The kept length is the larger of 7 and the integer part's
                                    // length, capped at the string length. When dot is -1 because
                                    // no separator is present, the whole string is kept. For
                                    // "123.456789", dot = 3, max(3, 7) = 7, and "123.456" is
                                    // shown. The separator is taken from the current culture, the
                                    // same culture ToString used to produce StrText.
                                    string ShowText = StrText.Contains('E') ? StrText : StrText.Substring(0, Math.Min(StrText.Length, Math.Max(dot < 0 ? StrText.Length : dot, 7)));
                                    //begin td
                                    __builder.OpenElement(54, "td");
                                    __builder.AddAttribute(55, "class", "sheet1-cell");
                                    //begin button
                                    __builder.OpenElement(56, "button");
                                    __builder.AddAttribute(57, "class", "aeb aen");
                                    __builder.AddAttribute<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(58, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => CellClick.InvokeAsync(cellref)));
                                    __builder.AddContent(59, ShowText);
                                    //close button
                                    __builder.CloseElement();
                                    //close td
                                    __builder.CloseElement();
                                }
                            }
                        }
                        else if (row < table.Ae2xw3gb && col < table.Ae3xzj4x.Count && table.Ae3xzj4x[col] == 3)
                        {
                            var dtText = table.Ae6xj8wV[col][row];
                            // A null value gives null and therefore a blank cell; any other value
                            // is cast to DateTime and written year-month-day. Because the
                            // yyyy-MM-dd pattern never yields whitespace, the blank branch is
                            // taken only for null.
                            var stext = dtText == null ? null : ((DateTime)dtText).ToString("yyyy-MM-dd");
                            if (string.IsNullOrWhiteSpace(stext))
                            {
                                //begin td
                                __builder.OpenElement(60, "td");
                                __builder.AddAttribute(61, "class", "sheet1-cell");
                                //begin button
                                __builder.OpenElement(62, "button");
                                __builder.AddAttribute(63, "class", "aeb");
                                __builder.AddAttribute<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(64, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => CellClick.InvokeAsync(cellref)));
                                __builder.AddContent(65, "\u00A0");
                                //close button
                                __builder.CloseElement();
                                //close td
                                __builder.CloseElement();
                            }
                            else
                            {
                                //begin td
                                __builder.OpenElement(66, "td");
                                __builder.AddAttribute(67, "class", "sheet1-cell");
                                //begin button
                                __builder.OpenElement(68, "button");
                                __builder.AddAttribute(69, "class", "aeb aed");
                                __builder.AddAttribute<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(70, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => CellClick.InvokeAsync(cellref)));
                                __builder.AddContent(71, stext);
                                //close button
                                __builder.CloseElement();
                                //close td
                                __builder.CloseElement();
                            }
                        }
                        else if (row < table.Ae2xw3gb && col < table.Ae3xzj4x.Count && table.Ae3xzj4x[col] == 10)
                        {
                            // Code 10 indexes AeJ5kqX by column only, so every data row of that
                            // column shows the same text, and no blank check is made on it.
                            string strValue = table.AeJ5kqX[col];
                            //begin td
                            __builder.OpenElement(72, "td");
                            __builder.AddAttribute(73, "class", "sheet1-cell");
                            //begin button
                            __builder.OpenElement(74, "button");
                            __builder.AddAttribute(75, "class", "aeb aef");
                            __builder.AddAttribute<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(76, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => CellClick.InvokeAsync(cellref)));
                            __builder.AddContent(77, strValue);
                            //close button
                            __builder.CloseElement();
                            //close td
                            __builder.CloseElement();
                        }
                        else
                        {
                            //begin td
                            __builder.OpenElement(78, "td");
                            // Reached for padded rows and columns, for columns with no Ae3xzj4x
                            // entry, and for codes other than 1, 2, 3 and 10. The cell still
                            // reports its reference when clicked.
                            __builder.AddAttribute(79, "class", "sheet1-cell");
                            //begin button
                            __builder.OpenElement(80, "button");
                            __builder.AddAttribute(81, "class", "aeb");
                            __builder.AddAttribute<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(82, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => CellClick.InvokeAsync(cellref)));
                            __builder.AddContent(83, "\u00A0");
                            //close button
                            __builder.CloseElement();
                            //close td
                            __builder.CloseElement();
                        }
                    }
                    // Same handler-less trailing cell as in the header row, keeping every body row
                    // at columns + 2 cells.
                    __builder.AddMarkupContent(84, "<td class=\"sheet1-cell\"><button class=\"aeb\">&nbsp;</button></td>");
                    //close tr
                    __builder.CloseElement();
                }

                // Compares the real row count with the capped one. When rows were cut, a notice
                // row takes the place of the final filler row; otherwise a row of columns + 1
                // handler-less blank cells closes the grid. With 1000 real rows capped to 166, the
                // notice appears.
                if (table.Ae2xw3gb > rows)
                {
                    __builder.AddMarkupContent(85, "<tr><td></td><td colspan=\"10\" style=\"background-color:yellow;\">There are more rows in the file than displayed...</td></tr>");
                }
                else
                {
                    //begin tr
                    __builder.OpenElement(86, "tr");
                    for (int col = 0; col < columns + 1; col++) {
                        __builder.AddMarkupContent(87, "<td class=\"sheet1-cell\"><button class=\"aeb\">&nbsp;</button></td>");
                    }
                    //close tr
                    __builder.CloseElement();
                }
                //close table
                __builder.CloseElement();
                //close div
                __builder.CloseElement();
            }
        }
    }
