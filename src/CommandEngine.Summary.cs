/*
 * Reduces the numeric columns of the table stored under "ᴁ Current Table" with a chosen aggregate
 * function and writes the result back under that key. Its settings are read through Ae2x1kQv,
 * Aej0yzW, Aeq4gVW and Ae1qZK0x using entries of aeCore.g. One setting picks the direction. Either
 * each numeric column is reduced over a range of rows, which adds one row, or each row is reduced
 * over a range of numeric columns, which adds one column. A count and a reference setting pick the
 * range to reduce and, when the sources are not kept, which rows or columns survive beside the
 * aggregate. Columns are told apart by the type code in Ae3xzj4x: 1 holds strings, 2 nullable
 * doubles and 3 nullable DateTimes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;

namespace PririTia
{
    public partial class CommandEngine
    {
        /// <summary>
        /// Always returns null. The outcome is the table left in Ae7xW7w0w under "ᴁ Current Table",
        /// which is either replaced by a new aeTable or, in one case, changed in place, so callers
        /// must read it back from there.
        /// </summary>
        private System.String Ae7k4b6jX(System.String p)
        {
            // Creates an empty aeTable under the key when none is stored, so the rest of the
            // method always finds a table to work on.
            if (!Ae7xW7w0w.ContainsKey("ᴁ Current Table")) Ae7xW7w0w.Add("ᴁ Current Table", new aeTable(this));
            // refPoint falls back to String.Empty, so the StartsWith tests below still run when no
            // reference setting is given. aggVal is the number of rows or value columns counted
            // from the reference point and is clamped further down.
            String aggType = Ae2x1kQv(aeCore.g[759]); String refPoint = Ae2x1kQv(aeCore.g[760]) ?? String.Empty; int aggVal = Aej0yzW(aeCore.g[758]);
            String aggFunc = Ae2x1kQv(aeCore.g[565]); AggregateFunction aF = Aeq4gVW(aggFunc); String newPos = Ae2x1kQv(aeCore.g[761]); String aName = Ae2x1kQv(aeCore.g[563]);
            // keepAggs decides whether every source row or column stays next to the aggregate
            // (true) or only those outside the aggregated range (false).
            Boolean keepAggs = Ae1qZK0x(aeCore.g[762]);
            if (Ae7xW7w0w != null && Ae7xW7w0w.ContainsKey("ᴁ Current Table"))
            {
                aeTable tbl = Ae7xW7w0w["ᴁ Current Table"];
                // tblN is the row count used to size and walk every column array below, so each
                // column array must hold at least tblN cells.
                int tblN = tbl.Ae2xw3gb; 
                int presCol = -1; int absCol = -1;
                // Finds the first key with type code 0 and the first key with type code 1, in the
                // key order of Ae3xzj4x. Later keys with the same code are ignored.
                foreach (int j in tbl.Ae3xzj4x.Keys) 
                { 
                    if (tbl.Ae3xzj4x[j] == 0 && presCol < 0) presCol = j; 
                    else if (tbl.Ae3xzj4x[j] == 1 && absCol < 0) absCol = j; 
                }
                // Runs only when no type-1 column exists but a type-0 one does. It passes that
                // column key and a string array of tblN null slots to AeXZBk. The row-wise path
                // below writes aName only into a type-1 column.
                if (absCol == -1 && presCol > -1) { tbl.AeXZBk(presCol, new String[tbl.Ae2xw3gb]); }
                List<int> valI = new List<int>(); 
                // valI lists the keys of the nullable-double columns in Ae3xzj4x key order. In the
                // column-wise path, positions in this list, not the keys themselves, mark the
                // range to reduce.
                foreach (int i in tbl.Ae3xzj4x.Keys) { if (tbl.Ae3xzj4x[i] == 2) valI.Add(i); } 
                int valN = valI.Count();
                // Row-wise path: each value column is reduced over the rows [iC, iRC) to one
                // value, and one extra row carries these results.
                if (aggType == aeCore.g[763])
                {
                    // Caps aggVal at the row count, so the row ranges below cannot start or end
                    // past the last row.
                    if (aggVal > tblN) aggVal = tblN;
                    // iC..iRC is the row range that is aggregated, and iRl..oRl the rows kept when
                    // keepAggs is false. With no matching prefix, every row is aggregated and none
                    // is kept.
                    int iC = 0; int iRC = tblN; int iRl = tblN; int oRl = tblN;
                    // With tblN = 10 and aggVal = 3, the g[362] case aggregates rows 0-2 and keeps
                    // 3-9. g[365] aggregates 7-9 and keeps 0-6, g[764] aggregates 3-9 and keeps
                    // 0-2, and g[765] aggregates 0-6 and keeps 7-9. The tests run in order, so a
                    // refPoint that matches several prefixes takes the first match.
                    if (refPoint.StartsWith(aeCore.g[362])) { iRC = aggVal; iRl = aggVal; }
                    else if (refPoint.StartsWith(aeCore.g[365])) { iC = tblN - aggVal; iRl = 0; oRl = tblN - aggVal; }
                    else if (refPoint.StartsWith(aeCore.g[764])) { iC = aggVal; iRl = 0; oRl = aggVal; }
                    else if (refPoint.StartsWith(aeCore.g[765])) { iRC = tblN - aggVal; iRl = iRC; }
                    // Holds one slot per column key, so every key must be below Aejk8zw.Count.
                    // Only value-column slots are filled, and the others stay null.
                    Double?[] aggV = new Double?[tbl.Aejk8zw.Count]; 
                    // compute agg
                    if (aF == AggregateFunction.AeJWB9y)
                    {
                        // Takes the first cell in the range that is neither null nor zero, so
                        // leading zeros are skipped. The result is null if no such cell exists.
                        for (int i = 0; i < valN; i++)
                        {
                            int id1 = valI[i]; Double?[] data1 = tbl.AeJ6bzg[id1]; Double? agV1 = default(Double?);
                            for (int j = iC; j < iRC; j++)
                            {
                                if (data1[j] != default(Double?) && data1[j] != 0) { agV1 = data1[j]; break; }
                            }
                            aggV[id1] = agV1;
                        }
                    }
                    else if (aF == AggregateFunction.Aex1qZw)
                    {
                        // Has no break, so each later non-null, non-zero cell overwrites the
                        // earlier one and the last such cell in the range wins.
                        for (int i = 0; i < valN; i++)
                        {
                            int id1 = valI[i]; Double?[] data1 = tbl.AeJ6bzg[id1]; Double? agV1 = default(Double?);
                            for (int j = iC; j < iRC; j++)
                            {
                                if (data1[j] != default(Double?) && data1[j] != 0) { agV1 = data1[j]; }
                            }
                            aggV[id1] = agV1;
                        }
                    }
                    else if (aF == AggregateFunction.Aek7g1z2w)
                    {
                        // Takes the cell at the start of the range as it is, even when it is null
                        // or zero, unlike the scanning branches above.
                        for (int i = 0; i < valN; i++)
                        {
                            int id1 = valI[i]; Double?[] data1 = tbl.AeJ6bzg[id1];
                            aggV[id1] = data1[iC];
                        }
                    }
                    else if (aF == AggregateFunction.AevQV2w)
                    {
                        // Takes the cell at iRC - 1, the last row of the range, as it is, null or
                        // not.
                        for (int i = 0; i < valN; i++)
                        {
                            int id1 = valI[i]; Double?[] data1 = tbl.AeJ6bzg[id1];
                            aggV[id1] = data1[iRC - 1];
                        }
                    }
                    else if (aF == AggregateFunction.Aevxg2g)
                    {
                        // Sums the non-null cells. The first value seeds the total because adding
                        // to a null Double? would keep it null. A range with no values stays null.
                        for (int i = 0; i < valN; i++)
                        {
                            int id1 = valI[i]; Double?[] data1 = tbl.AeJ6bzg[id1]; Double? agV1 = default(Double?);
                            for (int j = iC; j < iRC; j++)
                            {
                                if (data1[j] != default(Double?)) { if (agV1 == default(Double?)) { agV1 = data1[j]; } else { agV1 += data1[j]; } }
                            }
                            aggV[id1] = agV1;
                        }
                    }
                    else if (aF == AggregateFunction.Aek2xzg)
                    {
                        // Keeps a running sum and a count of non-null cells. For example, cells 2,
                        // null and 4 give 6 / 2 = 3. With no values the slot stays null instead of
                        // dividing by zero.
                        for (int i = 0; i < valN; i++)
                        {
                            int id1 = valI[i]; Double?[] data1 = tbl.AeJ6bzg[id1]; Double? agV1 = default(Double?); int n1 = 0;
                            for (int j = iC; j < iRC; j++)
                            {
                                if (data1[j] != default(Double?)) { if (agV1 == default(Double?)) { agV1 = data1[j]; } else { agV1 += data1[j]; } n1 += 1; }
                            }
                            if (agV1 != default(Double?) && n1 > 0)
                            { aggV[id1] = agV1 / n1; }
                        }
                    }
                    else if (aF == AggregateFunction.Aekb1x9j)
                    {
                        for (int i = 0; i < valN; i++)
                        {
                            // Collects the non-null cells and sorts them. With 1, 3, 5 and 9, the
                            // values at index 1 and 2 are averaged to 4. With 1, 3 and 5, index 1
                            // gives 3. A single value is used as it is, and an empty range stays
                            // null.
                            List<Double?> tmp1 = new List<Double?>(); int id1 = valI[i]; Double?[] data1 = tbl.AeJ6bzg[id1];
                            for (int j = iC; j < iRC; j++)
                            {
                                Double? v1 = data1[j]; if (v1 != default(Double?)) { tmp1.Add(v1); }
                            }
                            tmp1.Sort();
                            if (tmp1.Count > 1)
                            {
                                if (tmp1.Count % 2 == 0)
                                {
                                    int i1 = (tmp1.Count / 2) - 1;
                                    aggV[id1] = (tmp1[i1] + tmp1[i1 + 1]) / 2;
                                }
                                else
                                {
                                    int i1 = tmp1.Count / 2;
                                    aggV[id1] = tmp1[i1];
                                }
                            }
                            else if (tmp1.Count > 0)
                            {
                                aggV[id1] = tmp1[0];
                            }
                        }
                    }
                    else if (aF == AggregateFunction.Ae9vX3gB)
                    {
                        for (int i = 0; i < valN; i++)
                        {
                            // Lower quartile from the sorted non-null cells. It uses i2 = (n + 2)
                            // / 4 - 1 and the fraction ((n + 2) % 4) / 4, then interpolates
                            // between tmp1[i2] and tmp1[i2 + 1]. For 1, 2, 3, 4, 5 this gives i2 =
                            // 0 and fraction 0.75, so the result is 1 + 0.75 * 1 = 1.75.
                            List<double> tmp1 = new List<double>(); Double? v1; int i2;
                            int id1 = valI[i]; Double?[] data1 = tbl.AeJ6bzg[id1];
                            for (int j = iC; j < iRC; j++)
                            {
                                v1 = data1[j]; if (v1 != default(Double?)) tmp1.Add((Double)v1);
                            }
                            tmp1.Sort();
                            // Requiring n > 2 keeps i2 + 1 inside the list; for n = 3, i2 = 0 and
                            // the fraction is 0.25. With one or two values the smallest is used,
                            // and with none the slot stays null.
                            if (tmp1.Count > 2)
                            {
                                i2 = ((tmp1.Count + 2) / 4) - 1;
                                Double del1 = tmp1[i2 + 1] - tmp1[i2];
                                Double del2 = Convert.ToDouble((tmp1.Count + 2) % 4) / 4;
                                aggV[id1] = tmp1[i2] + del2 * del1;
                            }
                            else if (tmp1.Count > 0)
                            {
                                aggV[id1] = tmp1[0];
                            }
                        }
                    }
                    else if (aF == AggregateFunction.AevxgY)
                    {
                        for (int i = 0; i < valN; i++)
                        {
                            List<double> tmp1 = new List<double>(); Double? v1; int i2;
                            int id1 = valI[i]; Double?[] data1 = tbl.AeJ6bzg[id1];
                            for (int j = iC; j < iRC; j++)
                            {
                                v1 = data1[j]; if (v1 != default(Double?)) tmp1.Add((Double)v1);
                            }
                            tmp1.Sort();
                            // This uses i2 = (3n + 2) / 4 - 1 with the fraction ((3n + 2) % 4) / 4.
                            // For 1, 2, 3, 4, 5 this gives i2 = 3 and fraction 0.25, so
                            // the result is 4 + 0.25 * 1 = 4.25. With two values the larger is
                            // used, and with one value that value is used.
                            if (tmp1.Count > 2)
                            {
                                // For n = 3, (3 * 3 + 2) / 4 - 1 = 1 with fraction 3 / 4, so the
                                // result lies three quarters of the way from the middle value to
                                // the largest.
                                i2 = ((3 * tmp1.Count + 2) / 4) - 1;
                                Double del1 = tmp1[i2 + 1] - tmp1[i2];
                                Double del2 = Convert.ToDouble((3 * tmp1.Count + 2) % 4) / 4;
                                aggV[id1] = tmp1[i2] + del2 * del1;
                            }
                            else if (tmp1.Count > 1)
                            {
                                aggV[id1] = tmp1[1];
                            }
                            else if (tmp1.Count > 0)
                            {
                                aggV[id1] = tmp1[0];
                            }
                        }
                    }
                    else if (aF == AggregateFunction.AekX6qb)
                    {
                        for (int i = 0; i < valN; i++)
                        {
                            // Smallest non-null cell. The lifted > comparison is reached only once
                            // agV1 holds a value. The result is null when the range has no values.
                            int id1 = valI[i]; Double?[] data1 = tbl.AeJ6bzg[id1]; Double? agV1 = default(Double?);
                            for (int j = iC; j < iRC; j++)
                            {
                                if (data1[j] != default(Double?)) { if (agV1 == default(Double?)) { agV1 = data1[j]; } else { if (agV1 > data1[j]) agV1 = data1[j]; } }
                            }
                            aggV[id1] = agV1;
                        }
                    }
                    else if (aF == AggregateFunction.Aek0xQv)
                    {
                        for (int i = 0; i < valN; i++)
                        {
                            // Largest non-null cell, seeded by the first value found. The result
                            // is null when the range has no values.
                            int id1 = valI[i]; Double?[] data1 = tbl.AeJ6bzg[id1]; Double? agV1 = default(Double?);
                            for (int j = iC; j < iRC; j++)
                            {
                                if (data1[j] != default(Double?)) { if (agV1 == default(Double?)) { agV1 = data1[j]; } else { if (agV1 < data1[j]) agV1 = data1[j]; } }
                            }
                            aggV[id1] = agV1;
                        }
                    }
                    else if (aF == AggregateFunction.AekGzb)
                    {
                        for (int i = 0; i < valN; i++)
                        {
                            // Counts non-null cells, zeros included. Every value column gets a
                            // number, and an empty range gives 0 rather than null.
                            int id1 = valI[i]; Double?[] data1 = tbl.AeJ6bzg[id1]; int n1 = 0;
                            for (int j = iC; j < iRC; j++)
                            {
                                if (data1[j] != default(Double?)) { n1 += 1; }
                            }
                            aggV[id1] = (Double)n1;
                        }
                    }
                    else if (aF == AggregateFunction.Aejbwx)
                    {
                        for (int i = 0; i < valN; i++)
                        {
                            // Gives the same count of non-null cells as the branch above.
                            int id1 = valI[i]; Double?[] data1 = tbl.AeJ6bzg[id1]; int n1 = 0;
                            for (int j = iC; j < iRC; j++)
                            {
                                if (data1[j] != default(Double?)) { n1 += 1; }
                            }
                            aggV[id1] = (Double)n1;
                        }
                    }
                    else if (aF == AggregateFunction.Ae0x5q2zk)
                    {
                        for (int i = 0; i < valN; i++)
                        {
                            // Counts distinct non-null values, using List.Contains for equality.
                            // For example, 1, 1, 2 and null give 2, and an empty range gives 0.
                            int id1 = valI[i]; Double?[] data1 = tbl.AeJ6bzg[id1]; List<Double?> dPoints = new List<double?>();
                            for (int j = iC; j < iRC; j++)
                            {
                                if (data1[j] != default(Double?)) { if (!dPoints.Contains(data1[j])) { dPoints.Add(data1[j]); } }
                            }
                            aggV[id1] = dPoints.Count();
                        }
                    }
                    // Keeping sources: builds a table of tblN + 1 rows, holding every source row
                    // plus the aggregate row. The aggregate row goes last unless newPos equals
                    // g[766]. In that case it goes first, and aS = 1 shifts every source row down
                    // by one.
                    if (keepAggs)
                    {
                        aeTable x0 = new aeTable(this);
                        int n1 = tblN + 1; int aS = 0; int aIS = n1 - 1;
                        if (newPos == aeCore.g[766])
                        {
                            aS = 1; aIS = 0;
                        }
                        // aAC lets only the first type-1 column met, in key order, get aName in
                        // the aggregate row. Other string columns leave that cell null.
                        bool aAC = true;
                        foreach (int i in tbl.Ae3xzj4x.Keys)
                        {
                            if (tbl.Ae3xzj4x[i] == 1)
                            {
                                String[] dt1 = tbl.Aex1xZK[i];
                                String[] dt2 = new String[n1]; for (int j = 0; j < tblN; j++) { dt2[j + aS] = dt1[j]; }
                                if (aAC) { dt2[aIS] = aName; aAC = false; }
                                x0.addColumn(dt2, tbl.Aexyjg(i));
                            }
                            else if (tbl.Ae3xzj4x[i] == 2)
                            {
                                // Copies the value column with the same shift and puts this
                                // column's aggregate into the extra row.
                                Double?[] dt1 = tbl.AeJ6bzg[i]; Double?[] dt2 = new Double?[n1]; for (int j = 0; j < tblN; j++) { dt2[j + aS] = dt1[j]; }
                                dt2[aIS] = aggV[i];
                                x0.addColumn(dt2, tbl.Aexyjg(i));
                            }
                            else if (tbl.Ae3xzj4x[i] == 3)
                            {
                                // Date columns are copied with the shift, and their cell in the
                                // aggregate row stays null.
                                DateTime?[] dt1 = tbl.Ae6xj8wV[i]; DateTime?[] dt2 = new DateTime?[n1]; for (int j = 0; j < tblN; j++) { dt2[j + aS] = dt1[j]; }
                                x0.addColumn(dt2, tbl.Aexyjg(i));
                            }
                            else
                            {
                                // A column with any other type code reaches the new table only
                                // through Aej1wqy with Aexyjg(i), without its cells.
                                x0.Aej1wqy(tbl.Aexyjg(i));
                            }
                        }
                        // The rebuilt table replaces the stored one under the same key.
                        Ae7xW7w0w["ᴁ Current Table"] = x0;
                    }
                    else
                    {
                        aeTable x0 = new aeTable(this);
                        // n1 counts the kept rows plus the aggregate row. With tblN = 10, aggVal =
                        // 3 and the g[362] case, iRl = 3 and oRl = 10, so n1 = 8. Rows 3-9 land at
                        // 0-6 and the aggregate row at 7. With no matching prefix, iRl = oRl =
                        // tblN, and the table holds only the aggregate row.
                        int n1 = oRl - iRl + 1; int aS = 0; int aIS = n1 - 1;
                        if (newPos == aeCore.g[766])
                        {
                            aS = 1; aIS = 0;
                        }
                        bool aAC = true;
                        foreach (int i in tbl.Ae3xzj4x.Keys)
                        {
                            if (tbl.Ae3xzj4x[i] == 1)
                            {
                                String[] dt1 = tbl.Aex1xZK[i];
                                String[] dt2 = new String[n1]; int j1 = aS;
                                // j1 walks the target from aS, so the kept rows are packed
                                // together wherever they sat in the source.
                                for (int j = iRl; j < oRl; j++) { dt2[j1] = dt1[j]; j1 += 1; }
                                if (aAC) { dt2[aIS] = aName; aAC = false; }
                                x0.addColumn(dt2, tbl.Aexyjg(i));
                            }
                            else if (tbl.Ae3xzj4x[i] == 2)
                            {
                                // Same packing for value columns, followed by this column's
                                // aggregate at aIS.
                                Double?[] dt1 = tbl.AeJ6bzg[i]; Double?[] dt2 = new Double?[n1]; int j1 = aS;
                                for (int j = iRl; j < oRl; j++) { dt2[j1] = dt1[j]; j1 += 1; }
                                dt2[aIS] = aggV[i];
                                x0.addColumn(dt2, tbl.Aexyjg(i));
                            }
                            else if (tbl.Ae3xzj4x[i] == 3)
                            {
                                // Date columns are packed the same way, and their aggregate-row
                                // cell stays null.
                                DateTime?[] dt1 = tbl.Ae6xj8wV[i]; DateTime?[] dt2 = new DateTime?[n1]; int j1 = aS;
                                for (int j = iRl; j < oRl; j++) { dt2[j1] = dt1[j]; j1 += 1; }
                                x0.addColumn(dt2, tbl.Aexyjg(i));
                            }
                            else
                            {
                                x0.Aej1wqy(tbl.Aexyjg(i));
                            }
                        }
                        Ae7xW7w0w["ᴁ Current Table"] = x0;
                    }
                }
                else
                {
                    // Column-wise path: each row is reduced over the value columns at positions
                    // [iV, iRV) of valI, giving one value per row. aggVal is capped at the number
                    // of value columns.
                    if (aggVal > valN) aggVal = valN;
                    // iRV1..iRV2 are the positions of value columns kept when keepAggs is false,
                    // and the prefixes map as in the row-wise path. With four value columns and
                    // aggVal = 1, the g[362] case aggregates position 0 and keeps positions 1-3.
                    // With no matching prefix, all columns are aggregated.
                    int iV = 0; int iRV = valN; int iRV1 = valN; int iRV2 = valN;
                    if (refPoint.StartsWith(aeCore.g[362])) { iRV = aggVal; iRV1 = aggVal; }
                    else if (refPoint.StartsWith(aeCore.g[365])) { iV = valN - aggVal; iRV1 = 0; iRV2 = valN - aggVal; }
                    else if (refPoint.StartsWith(aeCore.g[764])) { iV = aggVal; iRV1 = 0; iRV2 = aggVal; }
                    else if (refPoint.StartsWith(aeCore.g[765])) { iRV = valN - aggVal; iRV1 = iRV; }
                    // Holds one slot per row. A row with no usable cell in the range stays null.
                    Double?[] aggV = new Double?[tblN];
                    if (aF == AggregateFunction.AeJWB9y)
                    {
                        // First
                        for (int k = 0; k < tblN; k++)
                            for (int i = iV; i < iRV; i++)
                            {
                                // For each row, scans the columns in the range from left to right
                                // and stops at the first cell that is neither null nor zero.
                                int id1 = valI[i]; Double?[] data1 = tbl.AeJ6bzg[id1];
                                if (data1[k] != default(Double?) && data1[k] != 0)
                                { aggV[k] = data1[k]; break; }
                            }
                    }
                    else if (aF == AggregateFunction.Aex1qZw)
                    {
                        // Last
                        for (int k = 0; k < tblN; k++)
                            for (int i = iV; i < iRV; i++)
                            {
                                // Has no break, so the last non-null, non-zero cell across the
                                // range wins for each row.
                                int id1 = valI[i]; Double?[] data1 = tbl.AeJ6bzg[id1];
                                if (data1[k] != default(Double?) && data1[k] != 0)
                                { aggV[k] = data1[k]; }
                            }
                    }
                    else if (aF == AggregateFunction.Aek7g1z2w)
                    {
                        for (int k = 0; k < tblN; k++)
                        {
                            // Every row takes its cell from the value column at position iV, the
                            // start of the range, whether the cell is null or not.
                            int id1 = iV; int id2 = valI[id1]; Double?[] data1 = tbl.AeJ6bzg[id2];
                            aggV[k] = data1[k];
                        }
                    }
                    else if (aF == AggregateFunction.AevQV2w)
                    {
                        for (int k = 0; k < tblN; k++)
                        {
                            // Every row takes its cell from the value column at position iRV - 1,
                            // the end of the range, whether the cell is null or not.
                            int id1 = iRV - 1; int id2 = valI[id1]; Double?[] data1 = tbl.AeJ6bzg[id2];
                            aggV[k] = data1[k];
                        }
                    }
                    else if (aF == AggregateFunction.Aevxg2g)
                    {
                        // Sum
                        for (int i = iV; i < iRV; i++)
                        {
                            // Loops column by column. Each column adds into every row's running
                            // total, and a null total is seeded with the first value.
                            int id1 = valI[i]; Double?[] data1 = tbl.AeJ6bzg[id1];
                            for (int k = 0; k < tblN; k++)
                                if (data1[k] != default(Double?))
                                {
                                    if (aggV[k] == default(Double?)) aggV[k] = data1[k]; else aggV[k] += data1[k];
                                }
                        }
                    }
                    else if (aF == AggregateFunction.Aek2xzg)
                    {
                        // Mean
                        int[] counts = new int[tblN];
                        // counts[k] tracks how many non-null cells row k received, so rows with
                        // gaps divide by their own count.
                        for (int i = iV; i < iRV; i++)
                        {
                            int id1 = valI[i]; Double?[] data1 = tbl.AeJ6bzg[id1];
                            for (int k = 0; k < tblN; k++)
                                if (data1[k] != default(Double?))
                                {
                                    if (aggV[k] == default(Double?)) aggV[k] = data1[k]; else aggV[k] += data1[k];
                                    counts[k] += 1;
                                }
                        }
                        // Divides only rows that got at least one value. For example, a row with
                        // 3, null and 5 gives 8 / 2 = 4, and empty rows stay null.
                        for (int k = 0; k < tblN; k++)
                            if (aggV[k] != default(Double?) && counts[k] > 0) aggV[k] = aggV[k] / counts[k];
                    }
                    else if (aF == AggregateFunction.Aekb1x9j)
                    {
                        // Median
                        for (int k = 0; k < tblN; k++)
                        {
                            // Gathers row k's non-null cells across the column range, then applies
                            // the same even/odd middle rule as the row-wise median.
                            List<Double?> tmp1 = new List<Double?>(); Double? v1;
                            for (int i = iV; i < iRV; i++)
                            {
                                int id1 = valI[i]; Double?[] data1 = tbl.AeJ6bzg[id1]; v1 = data1[k]; if (v1 != default(Double?)) tmp1.Add(v1);
                            }
                            tmp1.Sort();
                            if (tmp1.Count > 1)
                            {
                                if (tmp1.Count % 2 == 0)
                                {
                                    int i1 = (tmp1.Count / 2) - 1;
                                    aggV[k] = (tmp1[i1] + tmp1[i1 + 1]) / 2;
                                }
                                else
                                {
                                    int i1 = tmp1.Count / 2;
                                    aggV[k] = tmp1[i1];
                                }
                            }
                            else if (tmp1.Count == 1)
                            {
                                aggV[k] = tmp1[0];
                            }
                        }
                    }
                    else if (aF == AggregateFunction.Ae9vX3gB)
                    {
                        // LowerQuartile
                        for (int k = 0; k < tblN; k++)
                        {
                            // Uses the same lower-quartile formula as the row-wise path, applied
                            // to the values in one row across the column range.
                            List<double> tmp1 = new List<double>(); Double? v1; int i2;
                            for (int i = iV; i < iRV; i++)
                            {
                                int id1 = valI[i]; Double?[] data1 = tbl.AeJ6bzg[id1]; v1 = data1[k]; if (v1 != default(Double?)) tmp1.Add((Double)v1);
                            }
                            tmp1.Sort();
                            if (tmp1.Count > 2)
                            {
                                i2 = ((tmp1.Count + 2) / 4) - 1;
                                Double del1 = tmp1[i2 + 1] - tmp1[i2];
                                Double del2 = Convert.ToDouble((tmp1.Count + 2) % 4) / 4;
                                aggV[k] = tmp1[i2] + del2 * del1;
                            }
                            else if (tmp1.Count > 0)
                            {
                                aggV[k] = tmp1[0];
                            }
                        }
                    }
                    else if (aF == AggregateFunction.AevxgY)
                    {
                        // UpperQuartile
                        for (int k = 0; k < tblN; k++)
                        {
                            // Uses the same upper-quartile formula per row. With two values the
                            // larger one is used.
                            List<double> tmp1 = new List<double>(); Double? v1; int i2;
                            for (int i = iV; i < iRV; i++)
                            {
                                int id1 = valI[i]; Double?[] data1 = tbl.AeJ6bzg[id1]; v1 = data1[k]; if (v1 != default(Double?)) tmp1.Add((Double)v1);
                            }
                            tmp1.Sort();
                            if (tmp1.Count > 2)
                            {
                                i2 = ((3 * tmp1.Count + 2) / 4) - 1;
                                Double del1 = tmp1[i2 + 1] - tmp1[i2];
                                Double del2 = Convert.ToDouble((3 * tmp1.Count + 2) % 4) / 4;
                                aggV[k] = tmp1[i2] + del2 * del1;
                            }
                            else if (tmp1.Count > 1)
                            {
                                aggV[k] = tmp1[1];
                            }
                            else if (tmp1.Count > 0)
                            {
                                aggV[k] = tmp1[0];
                            }
                        }
                    }
                    else if (aF == AggregateFunction.AekX6qb)
                    {
                        // Smallest non-null cell in each row, updated column by column.
                        for (int i = iV; i < iRV; i++)
                        {
                            int id1 = valI[i]; Double?[] data1 = tbl.AeJ6bzg[id1];
                            for (int k = 0; k < tblN; k++)
                                if (data1[k] != default(Double?))
                                {
                                    if (aggV[k] == default(Double?)) aggV[k] = data1[k]; else { if (aggV[k] > data1[k]) aggV[k] = data1[k]; }
                                }
                        }
                    }
                    else if (aF == AggregateFunction.Aek0xQv)
                    {
                        // Largest non-null cell in each row, updated column by column.
                        for (int i = iV; i < iRV; i++)
                        {
                            int id1 = valI[i]; Double?[] data1 = tbl.AeJ6bzg[id1];
                            for (int k = 0; k < tblN; k++)
                                if (data1[k] != default(Double?))
                                {
                                    if (aggV[k] == default(Double?)) aggV[k] = data1[k]; else { if (aggV[k] < data1[k]) aggV[k] = data1[k]; }
                                }
                        }
                    }
                    else if (aF == AggregateFunction.AekGzb)
                    {
                        // Count
                        for (int i = iV; i < iRV; i++)
                        {
                            // Each row is set to 0 on the first column of the range and gains 1
                            // per non-null cell. If the range is empty the loop never runs and
                            // rows stay null, unlike the row-wise count, which gives 0.
                            int id1 = valI[i]; Double?[] data1 = tbl.AeJ6bzg[id1];
                            for (int k = 0; k < tblN; k++)
                            {
                                if (i == iV) aggV[k] = 0.0;
                                if (data1[k] != default(Double?))
                                {
                                    aggV[k] += 1;
                                }
                            }
                        }
                    }
                    else if (aF == AggregateFunction.Aejbwx)
                    {
                        // Gives the same per-row count of non-null cells as the branch above, with
                        // the same null result for an empty range.
                        for (int i = iV; i < iRV; i++)
                        {
                            int id1 = valI[i]; Double?[] data1 = tbl.AeJ6bzg[id1];
                            for (int k = 0; k < tblN; k++)
                            {
                                if (i == iV) aggV[k] = 0.0;
                                if (data1[k] != default(Double?))
                                {
                                    aggV[k] += 1;
                                }
                            }
                        }
                    }
                    else if (aF == AggregateFunction.Ae0x5q2zk)
                    {
                        // DistinctCount
                        for (int k = 0; k < tblN; k++)
                        {
                            // Distinct non-null values per row, compared with List.Contains. An
                            // empty range gives 0.
                            List<Double?> dPoints = new List<double?>();
                            for (int i = iV; i < iRV; i++)
                            {
                                int id1 = valI[i]; Double?[] data1 = tbl.AeJ6bzg[id1];
                                if (data1[k] != default(Double?)) { if (!dPoints.Contains(data1[k])) { dPoints.Add(data1[k]); } }
                            }
                            aggV[k] = dPoints.Count();
                        }
                    }
                    // add agg column to data
                    if (keepAggs)
                    {
                        // Keeping sources: when newPos equals g[766] and a value column exists,
                        // the aggregate column is inserted at the key of the first value column.
                        // Otherwise it is appended. tbl itself is changed and stored back under
                        // the same key.
                        if (newPos == aeCore.g[766] && valN > 0)
                        {
                            int c1 = valI[0]; tbl.insertColumn(c1, aggV, aName);
                        }
                        else
                        {
                            tbl.addColumn(aggV, aName);
                        }
                        Ae7xW7w0w["ᴁ Current Table"] = tbl;
                    }
                    else
                    {
                        // add agg column to data
                        aeTable x0 = new aeTable(this);
                        // n1 and n2 become the keys of the first and last kept value columns. When
                        // iRV1 equals valN, n1 stays at Aejk8zw.Count.
                        int n1 = tbl.Aejk8zw.Count; int n2 = tbl.Aejk8zw.Count;
                        if (iRV1 < valN) n1 = valI[iRV1];
                        // With iRV2 = 0, nothing is kept and n2 = -1, so no value column passes
                        // the key test below.
                        if (iRV2 < valN + 1) n2 = iRV2 > 0 ? valI[iRV2 - 1] : -1;
                        bool aAC = true;
                        // Rebuilds the table in key order. A value column is copied only if its
                        // key lies between n1 and n2. With valI = 2, 3, 5, 6 and the g[362] case
                        // with aggVal = 1, n1 = 3 and n2 = 6, so columns 3, 5 and 6 stay.
                        foreach (int i in tbl.Ae3xzj4x.Keys)
                        {
                            if (tbl.Ae3xzj4x[i] == 1)
                            {
                                x0.addColumn(tbl.Aex1xZK[i], tbl.Aexyjg(i));
                            }
                            else if (tbl.Ae3xzj4x[i] == 2)
                            {
                                // When newPos equals g[766], the aggregate column is added just
                                // before the first value column met, whether or not that column is
                                // kept.
                                if (aAC && newPos == aeCore.g[766])
                                {
                                    x0.addColumn(aggV, aName); aAC = false;
                                }
                                if (i >= n1 && i <= n2) x0.addColumn(tbl.AeJ6bzg[i], tbl.Aexyjg(i));
                            }
                            else if (tbl.Ae3xzj4x[i] == 3)
                            {
                                // String and date columns are passed through whole, in key order,
                                // on this path.
                                x0.addColumn(tbl.Ae6xj8wV[i], tbl.Aexyjg(i));
                            }
                            else
                            {
                                // A column with any other type code is again added only through
                                // Aej1wqy with Aexyjg(i).
                                x0.Aej1wqy(tbl.Aexyjg(i));
                            }
                        }
                        // Otherwise the aggregate column goes after every other column.
                        if (newPos != aeCore.g[766]) x0.addColumn(aggV, aName);
                        Ae7xW7w0w["ᴁ Current Table"] = x0;
                    }
                }
            }
            // The result is not returned; it lives only in the stored table.
            return null;
        }
    }
}
