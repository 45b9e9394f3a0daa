 /*
  * Runs a script against a sheet position, can write its output to a sheet and save it, and sends
  * queries to named connectors. CdUfQG splits AeJkqJ.AejJXW at '!' into a sheet and a cell. It
  * then queues command lists on Ae0jBQ1z, sets Aexw6g1y, and runs the newest list through Aej1zj,
  * in order: select, then the script from Aej9vV2j, then output chosen in the Ae5qVyv dialog. A
  * non-empty result from the select or script run stops that chain and is passed to
  * aeCore.AekvXk.AejkKZ. Ae3BjQ0oxs builds a connector type from the text before the first '.',
  * sends it the text after, and keeps table responses in Ae7xW7w0w under "ᴁ Current Table".
  */
 #pragma warning disable
namespace PririTia
{
  
  public partial class CommandEngine
  {

      /// <summary>
      /// Returns null if cancelled before starting, if AejJXW has no '!', or if every run returns
      /// an empty result; otherwise it returns an error or message text.
      /// </summary>
      public async Task<string> CdUfQG(string AexBvG, CancellationTokenSource cts)
    {
      if(cts.IsCancellationRequested)
        return null;
        
      string result = null;
        
      // Without a '!' there is nothing to split, so the method returns before either Clear call
      // runs.
      if (string.IsNullOrEmpty(AeJkqJ.AejJXW) || (!AeJkqJ.AejJXW.Contains('!')))
        return null;

      try
      {
        {
          string firstLine;

          List<string> selectCommands = new List<string>();
          
          List<string> scriptCommands = new List<string>(), outputCommands = new List<string>();
          // Resets state before queueing lists; the Clear at the end pairs with this one.
          Clear();

          // Splits at the first '!': "Sheet1!B2" gives "Sheet1" and "B2", and "a!b!c" gives "a"
          // and "b!c".
          string sheetName = AeJkqJ.AejJXW.Substring(0, AeJkqJ.AejJXW.IndexOf('!'));
          string cellAddress = AeJkqJ.AejJXW.Substring(AeJkqJ.AejJXW.IndexOf('!') + 1);
          
          // targetRange starts as the source position. The output branches may replace it, and it
          // is the range passed on when saving.
          string targetRange = sheetName + aeCore.g[56] + cellAddress;

          selectCommands.Add(aeCore.g[255] + sheetName);
          selectCommands.Add(@"set worksheet=" + sheetName);
          selectCommands.Add(@"set topleftcell=" + cellAddress);
          selectCommands.Add(aeCore.g[256]);

          // Every run follows this pattern: add a list, set Aexw6g1y, then call Aej1zj with Count
          // - 1, the index of the list just added.
          Ae0jBQ1z.Add(selectCommands);
          Aexw6g1y = true;
          
          result = await Aej1zj(Ae0jBQ1z.Count - 1, cts);

          // A cancelled run with an empty result gets aeCore.g[47], so the non-empty check below
          // stops the remaining steps.
          if (cts.IsCancellationRequested && string.IsNullOrEmpty(result)) 
            result = aeCore.g[47]; 

          if (!string.IsNullOrEmpty(result))
          {
              aeCore.AekvXk.AejkKZ(result);
          }
          else
          {
            aeCore.AekvXk.AejkKZ(aeCore.g[257] + AexBvG);

            scriptCommands = await Aej9vV2j(AexBvG, null, cts);
            
            if (scriptCommands != null && scriptCommands.Count > 0)
            {
              firstLine = scriptCommands[0];
              
              // When the first line is empty, neither branch runs and result stays null, so the
              // dialog still follows.
              if (!string.IsNullOrEmpty(firstLine))
              {
                // A lone line starting with '!' becomes the result and the list is emptied, so
                // nothing runs and the dialog is skipped.
                if (firstLine.StartsWith('!') && scriptCommands.Count == 1)
                {
                  result = firstLine;
                  scriptCommands.Clear();
                }
                else
                {
                  if (firstLine.StartsWith("FUNCTION ", StringComparison.OrdinalIgnoreCase))
                    firstLine = firstLine.Substring("FUNCTION ".Length);
                
                  Ae0jBQ1z.Add(scriptCommands);
                  Aexw6g1y = true;
                
                  result = await Aej1zj(Ae0jBQ1z.Count - 1, cts);
                
                  if (cts.IsCancellationRequested && string.IsNullOrEmpty(result)) 
                    result = aeCore.g[47]; 
                
                }
              
              }
            }   
            else
            {
              // A null or empty list from Aej9vV2j is treated like a cancellation.
              result = aeCore.g[47]; 
            }

            if (!string.IsNullOrEmpty(result))
            {
              aeCore.AekvXk.AejkKZ(result);
            }
            else
            {
              Ae8qG0z2y();
              
              string outputChoice = null, outputRange = null;
              bool saveScript = false;

              List<string> dialogResults = new List<string>();

              // The dialog returns its settings as lines; 800 and 380 are passed with
              // aeCore.g[258].
              dialogResults = await Ae5qVyv(aeCore.g[258], dialogResults, 800, 380, cts);
              
              // A single '!' line jumps to done, skipping output, saving and Ae5qWq4w. result
              // stays null, and Aej9xV9y runs again at the end.
              if ((dialogResults.Count == 1) && (dialogResults[0].StartsWith('!')))
              {
                Aej9xV9y();
                goto done;
              }
              
              foreach (string line in dialogResults)
              {
                if (string.IsNullOrEmpty(line))
                  continue;
                // The value is taken after the first '=': "key=Sheet2!C3" gives "Sheet2!C3". With
                // no '=', IndexOf returns -1, so the whole line is kept. A later matching line
                // overrides an earlier one.
                if (line.StartsWith(aeCore.g[259], StringComparison.OrdinalIgnoreCase))
                  outputChoice = line.Substring(line.IndexOf('=') + 1);
                else if (line.StartsWith(aeCore.g[260], StringComparison.OrdinalIgnoreCase))
                {
                  outputRange = line.Substring(line.IndexOf('=') + 1);
                  // A range without '!' is dropped, so the range branch below is not taken.
                  if (string.IsNullOrEmpty(outputRange) || (!outputRange.Contains('!')))
                    outputRange = null;
                }
                else if (line.StartsWith(aeCore.g[261], StringComparison.OrdinalIgnoreCase))
                  saveScript = true;
              }
              
              // Choices are compared with ==, so case must match; an unmatched choice adds no
              // output commands.
              if (outputChoice == aeCore.g[262])
              {
                // Output goes back to the source sheet and cell, so targetRange is unchanged.
                outputCommands.Add(aeCore.g[263] + sheetName);
                outputCommands.Add(@"set worksheet=" + sheetName);
                outputCommands.Add(@"set topleftcell=" + cellAddress);
                outputCommands.Add(aeCore.g[264]);
                outputCommands.Add(aeCore.g[265]);

                Ae0jBQ1z.Add(outputCommands);
                Aexw6g1y = true;
                
                result = await Aej1zj(Ae0jBQ1z.Count - 1, cts);
              
                if (cts.IsCancellationRequested && string.IsNullOrEmpty(result)) 
                  result = aeCore.g[47]; 
                
              }
              else if (outputChoice == aeCore.g[266])
              {
                // Lowercased copies make the name-collision check case-insensitive.
                List<string> lowerSheetNames = new List<string>();
                foreach (string sheet in AeJkqJ.Ae6jwQk)
                {
                  lowerSheetNames.Add(sheet.ToLower());
                }
                
                string tblAdded = AexBvG;
                // The name is cut before the first aeCore.g[267], then to 25 characters.
                if (tblAdded.Contains(aeCore.g[267]))
                  tblAdded = tblAdded.Substring(0, tblAdded.IndexOf(aeCore.g[267]));
                
                if (tblAdded.Length > 25)
                  tblAdded = tblAdded.Substring(0, 25);
                
                if (lowerSheetNames.Contains(tblAdded.ToLower()))
                {
                  // maxT is the smallest free number. If the suffixes for 1 and 2 are taken, it
                  // ends at 3. The suffix is added after truncation, so the name can exceed 25
                  // characters.
                  int maxT = 1;
                  
                  while (lowerSheetNames.Contains((tblAdded + aeCore.g[170] + maxT.ToString() + aeCore.g[253]).ToLower()))
                    maxT++;
                  
                  tblAdded = tblAdded + aeCore.g[170] + maxT.ToString() + aeCore.g[253];
                }

                // Ae1j3zYx is awaited with the final name before any command refers to it.
                await AeJkqJ.Ae1j3zYx(tblAdded, cts);

                outputCommands.Add(aeCore.g[263] + tblAdded);
                outputCommands.Add(@"set worksheet=" + tblAdded);
                outputCommands.Add(@"set topleftcell=" + aeCore.g[268]);
                outputCommands.Add(aeCore.g[265]);

                targetRange = tblAdded + aeCore.g[223];

                Ae0jBQ1z.Add(outputCommands);
                Aexw6g1y = true;
                
                result = await Aej1zj(Ae0jBQ1z.Count - 1, cts);
                
                if (cts.IsCancellationRequested && string.IsNullOrEmpty(result)) 
                  result = aeCore.g[47]; 
                
              }
              
              // Without a sheet!cell range (outputRange stays null) no output commands are added,
              // as for a range on an unknown sheet.
              else if (outputChoice == aeCore.g[269] && outputRange != null)
              {
                string destSheet = outputRange.Substring(0, outputRange.IndexOf('!'));
                string destCell = outputRange.Substring(outputRange.IndexOf('!') + 1);
                // Unlike the collision check, this Contains uses default string equality, so the
                // sheet name's case must match.
                if (AeJkqJ.Ae6jwQk.Contains(destSheet))
                {
                  outputCommands.Add(aeCore.g[263] + destSheet);
                  outputCommands.Add(@"set worksheet=" + destSheet);
                  outputCommands.Add(@"set topleftcell=" + destCell);
                  outputCommands.Add(aeCore.g[265]);
                  
                  targetRange = destSheet + aeCore.g[56] + destCell;
                
                  Ae0jBQ1z.Add(outputCommands);
                  Aexw6g1y = true;
                
                  result = await Aej1zj(Ae0jBQ1z.Count - 1, cts);
                
                  if (cts.IsCancellationRequested && string.IsNullOrEmpty(result)) 
                    result = aeCore.g[47]; 
                
                }

              }
              // Saving does not depend on the output run's result, and outputCommands may be
              // empty.
              if (saveScript)
              {
                List<List<string>> commandLists = new List<List<string>>();
                // The lists are stored in run order: select, script, output.
                commandLists.Add(selectCommands);
                commandLists.Add(scriptCommands);
                commandLists.Add(outputCommands);

                await AeJkqJ.AeqQq8y(targetRange, commandLists, cts);

                await AeJkqJ.Ae6w8z8g(cts);
                
                AeQ3q7wJ(targetRange);

                // When IsOnUiThread is false, the method waits on UiContext before calling AeQW2yv.
                if (!aeCore.IsOnUiThread)
                  await aeCore.UiContext; 

                await AeJkqJ.AeQW2yv(true);
              } 

              // Runs after output whether or not saving happened; only the dialog's '!' path skips
              // it.
              await AeJkqJ.Ae5qWq4w(cts); 

              done:

              outputChoice = null;
              outputRange = null;

              dialogResults = null;
            }
          }
        }
      }
      catch (Exception ex)
      {
        // Any exception in the try block becomes aeCore.g[270] plus its message, and the cleanup
        // below still runs.
        result = aeCore.g[270] + ex.Message;
      }

      // Cleanup runs on every path that got past the two checks at the top.
      Aej9xV9y();  
      Clear();     

      return result;
      }
    
/// <summary>
/// Returns null if cancelled, if the second part starts with "ᴁ", or if the connector returns null.
/// Otherwise it returns a connector's '!' text or a message built from aeCore.g.
/// </summary>
public async Task<string> Ae3BjQ0oxs(bool Aev2j7jq, string Aej2jYQ, CancellationTokenSource cts)
    {
            if (cts.IsCancellationRequested)
                return null;

            string result = null;

            // An empty value, one without '.', or one starting with '.' returns aeCore.g[286] plus
            // the value.
            if (!string.IsNullOrEmpty(Aej2jYQ) && (Aej2jYQ.Contains('.')) && (!Aej2jYQ.StartsWith('.')))
            {
                try
                {
                    // Only the first two parts are used: "k.a.b" queries "a", and anything after a
                    // second '.' is dropped.
                    string[] parts = Aej2jYQ.Split('.');

                    string connectorKey = parts[0];
                    // The aeCore.g[287] key is remapped before the type name is built.
                    if (connectorKey == aeCore.g[287])
                        connectorKey = aeCore.g[290];
                    string connectorName = "aeConnector" + connectorKey;
                    // The name is checked with AekvXk.Aejy1qX first, then against aeCore.Ae7jKZ5g;
                    // each failure returns its own message with the key.
                    if (!AekvXk.Aejy1qX(connectorName))
                    {
                        result = aeCore.g[291] + connectorKey;
                    }
                    else if (!aeCore.Ae7jKZ5g.Contains(connectorName))
                    {
                        result = aeCore.g[292] + connectorKey;
                    }
                    else if (parts[1].StartsWith("ᴁ"))
                    {
                    }
                    else
                    {
                        string query = aeCore.g[495] + parts[1];
                        // Type.GetType returns null for an unknown name, and
                        // Activator.CreateInstance then throws ArgumentNullException, which the
                        // inner catch turns into a message.
                        Type connectorType = Type.GetType(aeCore.g[294] + connectorName + aeCore.g[295]);

                        try
                        {
                            // This engine is passed to the connector's constructor. Aeg9xg is
                            // bound at run time, so a missing method throws, and that too is
                            // caught below.
                            dynamic connector = Activator.CreateInstance(connectorType, this);

                            object response = await connector.Aeg9xg(query, connectorName, cts);

                            // An aeTable response replaces the current table; null is returned
                            // unless the table passes the check below.
                            if (response is aeTable)
                            {
                                Ae7xW7w0w["ᴁ Current Table"] = (aeTable)response;

                                aeTable table = Ae7xW7w0w["ᴁ Current Table"]; 

                                // A table with a single column, a single row and a type of
                                // aeCore.g[496] or aeCore.g[104] whose one cell starts with '!'
                                // returns that cell text.
                                if ((table.Aejk8zw.Count == 1) && (table.Aej5wg1b(0) == 1) && ((table.Aexyjg(0) == aeCore.g[496]) || (table.Aexyjg(0) == aeCore.g[104])))
                                {
                                    string[] cells = table.Aex1xZK[0];
                                    if (cells.Length == 1)
                                    {
                                        if ((cells[0] != null) && (cells[0].StartsWith('!')))
                                            result = cells[0];
                                    }
                                }
                            }
                            else if (response is object[]) 
                            {
                                // An object[] response is wrapped in a new aeTable and checked the
                                // same way.
                                Ae7xW7w0w["ᴁ Current Table"] = new aeTable(response);

                                aeTable table = Ae7xW7w0w["ᴁ Current Table"]; 

                                if ((table.Aejk8zw.Count == 1) && (table.Aej5wg1b(0) == 1) && ((table.Aexyjg(0) == aeCore.g[496]) || (table.Aexyjg(0) == aeCore.g[104])))
                                {
                                    string[] cells = table.Aex1xZK[0];
                                    if (cells.Length == 1)
                                    {
                                        if ((cells[0] != null) && (cells[0].StartsWith('!')))
                                            result = cells[0];
                                    }
                                }
                            }
                            else if (response is string)
                            {
                                // String responses starting with '!' pass through unchanged;
                                // others get the aeCore.g[497] prefix.
                                if (response.ToString().StartsWith('!'))
                                    result = response.ToString();
                                else
                                    result = aeCore.g[497] + response;
                            }
                            else if (response != null)
                            {
                                // Any other non-null response type gets the fixed aeCore.g[498]
                                // text.
                                result = aeCore.g[498];
                            }
                            else
                            {
                                result = null;
                            }
                        }

                        catch (Exception ex)
                        {
                            // An exception thrown by the connector is returned as an error message.
                            result = aeCore.g[449] + ex.Message;
                        }
                    }
                    connectorName = null;
                    connectorKey = null;
                    parts = null;
                }
                catch (Exception ex)
                {
                    // The outer catch covers the steps outside the connector call, such as
                    // building the name and looking up the type.
                    result = aeCore.g[449] + ex.Message;
                }

            } 
            else
            {
                result = aeCore.g[286] + Aej2jYQ;
            }

            return result; 
    }
    
  } 
} 
 #pragma warning restore
