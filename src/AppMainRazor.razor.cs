/*
 * Dispatches a text message received by the component to one action, chosen by comparing the
 * message with a fixed help literal or with entries of aeCore.g. The actions include picking
 * files, creating a folder under AeQbqG, working with Google Drive sheets through GoogleDrive, and
 * loading or pruning entries of the history list AeQ2yqy. The flag Aej8xy4b guards against
 * reentry: it is set on entry, cleared while each DialogService prompt is open, restored
 * afterwards, and forced back to false in the outer finally. Each branch that loads a sheet
 * successfully rebuilds AeQ2yqy with the chosen entry first, saves it through aeCore.Aejq0q9w and
 * calls AejB1b.
 */
using System.ComponentModel;
using System.Net.NetworkInformation;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Syncfusion.Blazor.Popups;

namespace PririTia
{
    public partial class AppMainRazor : ComponentBase, INotifyPropertyChanged
    {
    /// <summary>
    /// Nothing awaits this async void handler. Exceptions thrown inside the branches are swallowed
    /// by the empty catch, but anything thrown before that try, such as while creating the scope or
    /// re-rendering, is not caught here.
    /// </summary>
    private async void OnMessageReceived(object? value)
    {
      // A message that arrives while another is still being handled is dropped, not queued,
      // because Aej8xy4b stays true until the outer finally.
      if (Aej8xy4b) return;
      var message = value?.ToString();
      if (message == null) return;
      // An already cancelled token ends the call before the busy flag is set, so nothing has to be
      // reset.
      if (aeCore.AekvXk.Ae3xv3wQ.IsCancellationRequested) return;
      // The scope's Ae7vxX5x token is the one every long-running call below receives.
      using (var context_mod = new CancellationScope(aeCore.AekvXk.Ae3xv3wQ))
      {
        // The flag is set before the first await, so any message delivered during the awaits below
        // takes the early return.
        Aej8xy4b = true;
        await InvokeAsync(StateHasChanged);
        await Task.Delay(50);
        // Re-renders, waits briefly, then resumes on aeCore.UiContext whenever the continuation is
        // not already on the UI thread.
        if (!aeCore.IsOnUiThread) await aeCore.UiContext;
        try
        {
          try
          {
            if (message.Equals("Help"))
            {
              // Builds an address from a fixed prefix, aeCore.g[1142] and AeKV8jY, and hands it to
              // aeCore.AexKYW.
              aeCore.AexKYW("https://help.priritia.example/function/" + aeCore.g[1142] + aeCore.AeKV8jY);
            }
            else if (message.Equals(aeCore.g[1143]))
            {
              // A one-element filter list goes to CommandEngine.AejY9kZ, and whatever it returns
              // is passed on to AeJk2w5b.
              var file_types = new List<string>() { aeCore.g[1144] };
              var res = await CommandEngine.AejY9kZ(file_types, context_mod.Ae7vxX5x);
              await AeJk2w5b(res, context_mod.Ae7vxX5x);
            }
            else if (message.Equals(aeCore.g[1145]))
            {
              string parent_fld_name = string.Empty;
              // The flag is saved and cleared so the prompt is usable. Because the empty catch
              // comes before the restore, the flag is restored even if the prompt throws.
              Boolean aej8xy4b_prev = Aej8xy4b;
              try
              {
                Aej8xy4b = false;
                await InvokeAsync(StateHasChanged);
                parent_fld_name = await DialogService.PromptAsync(aeCore.g[1146], aeCore.g[1141]);
              }
              catch { }
              Aej8xy4b = aej8xy4b_prev;
              await InvokeAsync(StateHasChanged);
              await Task.Delay(50);
              if (!aeCore.IsOnUiThread) await aeCore.UiContext;
              // A null or empty answer leaves AeQbqG unchanged. A whitespace-only name passes this
              // test, unlike the IsNullOrWhiteSpace checks in the sheet branches.
              if (!string.IsNullOrEmpty(parent_fld_name))
              {
                try
                {
                  // For example, AeQbqG "/data" and the name "x" give "/data/x" on Unix. AeQbqG
                  // changes only after CreateDirectory returns, so a failure, which is swallowed,
                  // keeps the old folder.
                  var base_path_name = AeQbqG + Path.DirectorySeparatorChar + parent_fld_name;
                  Directory.CreateDirectory(base_path_name);
                  AeQbqG = base_path_name;
                  Aeq7q7vV();
                }
                catch { }
              }
            }
            else if (message.Equals(aeCore.g[1147]))
            {
              var res = await WorkbookHandle.Ae8jqqK();
              await AeJk2w5b(res, context_mod.Ae7vxX5x);
            }
            else if (message.Equals(aeCore.g[1148]))
            {
              // An empty AeBZg means there is nothing to pass on. Otherwise it is joined to AeQbqG
              // to form a full path.
              if (AeBZg.Length > 0)
              {
                await AeJk2w5b(AeQbqG + Path.DirectorySeparatorChar + AeBZg, context_mod.Ae7vxX5x);
              }
            }
            else if (message.Equals(aeCore.g[1149]))
            {
              await AekvXk.Ae5qVyv(aeCore.g[1150], null, 700, 800, context_mod.Ae7vxX5x);
              Ae8jBj();
            }
            else if (message.Equals(aeCore.g[1151]))
            {
              // Every early return here still passes through the outer finally, which clears
              // Aej8xy4b.
              if (string.IsNullOrEmpty(AeyZ)) return;
              string eezId = AeyZ;
              if (string.IsNullOrEmpty(eezId)) return;
              if (string.IsNullOrEmpty(AeKKy)) return;
              string? sheet_name = null;
              bool rfp = Aej8xy4b;
              Aej8xy4b = false;
              await InvokeAsync(StateHasChanged);
              sheet_name = await DialogService.PromptAsync(aeCore.g[1152], aeCore.g[1153]);
              Aej8xy4b = rfp;
              await InvokeAsync(StateHasChanged);
              await Task.Delay(50);
              if (!aeCore.IsOnUiThread) await aeCore.UiContext;
              if (!string.IsNullOrWhiteSpace(sheet_name))
              {
                // AeKKy is copied before the call and written back after AexzJb is reloaded, so
                // the same key is selected. Any exception, including one from the lookup into the
                // reloaded AexzJb, is reported through the catch with the aeCore.g[1155] prefix.
                string rfp1 = AeKKy;
                try
                {
                  var res = await GoogleDrive.AeX2gZG(eezId, AeKKy, sheet_name, context_mod.Ae7vxX5x);
                  // An empty result counts as success. Any other text is shown after
                  // aeCore.g[1155].
                  if (string.IsNullOrEmpty(res))
                  {
                    AexzJb = await GoogleDrive.AeQQb1v(eezId, context_mod.Ae7vxX5x);
                    AeKKy = rfp1;
                    AeXqb = AexzJb[AeKKy].FullName;
                    Ae8vXQ();
                    aeCore.AekvXk.AejkKZ(aeCore.g[1154]);
                  }
                  else
                  {
                    aeCore.AekvXk.AejkKZ(aeCore.g[1155] + res);
                  }
                }
                catch (Exception ex)
                {
                  aeCore.AekvXk.AejkKZ(aeCore.g[1155] + ex.Message);
                }
              }
            }
            else if (message.Equals(aeCore.g[1156]))
            {
              if (string.IsNullOrEmpty(AeyZ)) return;
              string eezId = AeyZ;
              try
              {
                try
                {
                  // An empty state text returns at once. The finally below still calls
                  // aeCore.AeqGy5q.
                  var state_txt = aeCore.AeQ7g2yj();
                  if (string.IsNullOrEmpty(state_txt)) return;
                  var target_url = GoogleSheetsAccounts.AeJ0vjB(eezId);
                  aeCore.AexKYW(target_url);
                  aeCore.AekvXk.AejkKZ(aeCore.g[1157]);
                  // ConfigureAwait(false) lets the continuation run off the UI context. Aeb1qq is
                  // written there without switching back, and only if the token was not cancelled
                  // meanwhile.
                  var msg = await aeCore.AebQb(context_mod.Ae7vxX5x).ConfigureAwait(false);
                  if (!context_mod.Ae7vxX5x.IsCancellationRequested)
                  {
                    Aeb1qq = msg[aeCore.g[50]]!;
                  }
                }
                catch { }
              }
              finally
              {
                // Runs on every exit from the inner block, including the early return and
                // swallowed exceptions.
                aeCore.AeqGy5q();
              }
            }
            else if (message.Equals(aeCore.g[1158]))
            {
              if (string.IsNullOrEmpty(AeyZ)) return;
              string eezId = AeyZ;
              if (string.IsNullOrEmpty(eezId)) return;
              if (string.IsNullOrEmpty(AeKKy)) return;
              // The display name is read from the current AeKKy entry before the prompt, for use
              // in the history label.
              string eez_name = AexzJb[AeKKy].FullName;
              string? new_name = null;
              Boolean aej8xy4b_prev = Aej8xy4b;
              Aej8xy4b = false;
              await InvokeAsync(StateHasChanged);
              new_name = await DialogService.PromptAsync(aeCore.g[1159], aeCore.g[1160]);
              Aej8xy4b = aej8xy4b_prev;
              await InvokeAsync(StateHasChanged);
              await Task.Delay(50);
              if (!aeCore.IsOnUiThread) await aeCore.UiContext;
              if (!string.IsNullOrWhiteSpace(new_name))
              {
                aeCore.AekvXk.AejkKZ(aeCore.g[1161] + new_name);
                var res = await GoogleDrive.Ae5q4yXb(eezId, AeKKy, new_name, context_mod.Ae7vxX5x);
                // A non-empty result that does not start with '!' is taken as the new sheet's
                // code. An empty or '!'-prefixed result is shown as an error after aeCore.g[1165].
                if (!string.IsNullOrEmpty(res) && !res.StartsWith('!'))
                {
                  string? err_mess = null;
                  Ae9qxzY = WorkbookHandle.WorkbookKind.GoogleSheets;
                  aeCore._MainMode = aeCore.MainModes.Sheet;
                  try
                  {
                    AexzJb = await GoogleDrive.AeQQb1v(eezId, context_mod.Ae7vxX5x);
                    Ae8vXQ();
                    // Aej6q1vg signals success with a null or empty string; any other text is an
                    // error message.
                    err_mess = await aeCore.AekvXk.Aej6q1vg(Ae9qxzY, eezId, res, context_mod.Ae7vxX5x);
                    if (string.IsNullOrEmpty(err_mess))
                    {
                      new_name = aeCore.AekvXk.Aex9w8w0y.AeJkqJ.AekvKk;
                      // The entry joins four fields with aeCore.Ae3kQKK: "GoogleSheets", the id,
                      // the sheet name followed by the parent name in parentheses, and the code,
                      // then passes them through aeCore.Ae9xqJ0w. For example, eezId "X", name
                      // "S", eez_name "B" and res "C" give the fields GoogleSheets, X, "S (B)" and
                      // C.
                      var prog_name = aeCore.Ae9xqJ0w("GoogleSheets" + aeCore.Ae3kQKK + eezId + aeCore.Ae3kQKK + new_name + " (" + eez_name + ")" + aeCore.Ae3kQKK + res);
                      var NewHistory = new List<string>();
                      NewHistory.Add(prog_name);

                      // The new entry goes first. Later copies of any entry already added are
                      // skipped, and entries whose Ae0x3q3jY form does not split into exactly four
                      // parts are dropped.
                      foreach (var str_itms in AeQ2yqy)
                      {
                        if (!NewHistory.Contains(str_itms))
                        {
                          var decoded = aeCore.Ae0x3q3jY(str_itms);
                          var aray = decoded.Split(aeCore.Ae3kQKK, StringSplitOptions.None);
                          if (aray.Length == 4)
                          {
                            NewHistory.Add(str_itms);
                          }
                        }
                      }
                      AeQ2yqy = NewHistory;
                      aeCore.Aejq0q9w(aeCore.Ae2jKgy(aeCore.Aeqb9gv, aeCore.g[1162]), AeQ2yqy);
                      AejB1b();
                    }
                    // Called whether or not the load succeeded.
                    aeCore.AeqbbJ(aeCore.g[1163]);
                  }
                  catch (Exception ex)
                  {
                    err_mess = aeCore.g[1164] + ex.Message;
                  }
                  if (!string.IsNullOrEmpty(err_mess)) aeCore.AekvXk.AejkKZ(err_mess);
                  // HeaderMode is reset only on this path; the error path in the else below leaves
                  // it as it was.
                  HeaderMode = HeaderModes.None;
                }
                else aeCore.AekvXk.AejkKZ(aeCore.g[1165] + res);
              }
            }
            else if (message.Equals(aeCore.g[1166]))
            {
              if (string.IsNullOrEmpty(AeyZ)) return;
              if (string.IsNullOrEmpty(Aeb1qq)) return;
              // When this entry's AeKxg5w contains aeCore.g[712], the entry is only selected and
              // nothing is loaded.
              if (AexzJb[Aeb1qq].AeKxg5w.Contains(aeCore.g[712]))
              {
                AeKKy = Aeb1qq;
                AeXqb = AexzJb[Aeb1qq].FullName;
                Ae8vXQ();
                return;
              }
              Ae5x8kQg = aeCore.g[1167];
              HeaderMode = HeaderModes.Message;
              // Any current AeJkqJ is released through AeYbg and set to null before the new load
              // starts.
              if (aeCore.AekvXk.Aex9w8w0y?.AeJkqJ != null)
              {
                aeCore.AekvXk.Aex9w8w0y.AeJkqJ.AeYbg();
                aeCore.AekvXk.Aex9w8w0y.AeJkqJ = null;
              }
              var eezId = AeyZ;
              // A leading '*' is stripped, so both the load and the history entry use the bare id.
              if (eezId.StartsWith('*')) eezId = eezId.Substring(1);
              var sheet_code = Aeb1qq;
              var sheet_name = AexzJb[Aeb1qq].Name;
              // The parent's FullName is found by looking up the entry's Parent key in the same
              // map.
              var eez_name = AexzJb[AexzJb[Aeb1qq].Parent].FullName;
              Ae9qxzY = WorkbookHandle.WorkbookKind.GoogleSheets;

              string? err_mess = null;
              aeCore.AekvXk.AejkKZ(aeCore.g[1168] + sheet_name);

              try
              {
                aeCore._MainMode = aeCore.MainModes.Sheet;
                await Task.Delay(50);
                if (!aeCore.IsOnUiThread) await aeCore.UiContext;
                err_mess = await aeCore.AekvXk.Aej6q1vg(Ae9qxzY, eezId, sheet_code, context_mod.Ae7vxX5x);
              }
              catch (Exception ex)
              {
                err_mess = aeCore.g[1164] + ex.Message;
              }

              // Read after the load, on failure as well; the earlier name is kept when AeJkqJ was
              // not set by the load call.
              sheet_name = aeCore.AekvXk.Aex9w8w0y?.AeJkqJ?.AekvKk ?? sheet_name;

              if (string.IsNullOrEmpty(err_mess))
              {
                var prog_name = aeCore.Ae9xqJ0w("GoogleSheets" + aeCore.Ae3kQKK + eezId + aeCore.Ae3kQKK + sheet_name + " (" + eez_name + ")" + aeCore.Ae3kQKK + sheet_code);
                var NewHistory = new List<string>();
                NewHistory.Add(prog_name);

                foreach (var str_itms in AeQ2yqy)
                {
                  if (!NewHistory.Contains(str_itms))
                  {
                    var decoded = aeCore.Ae0x3q3jY(str_itms);
                    var aray = decoded.Split(aeCore.Ae3kQKK, StringSplitOptions.None);
                    if (aray.Length == 4)
                    {
                      NewHistory.Add(str_itms);
                    }
                  }
                }
                AeQ2yqy = NewHistory;
                aeCore.Aejq0q9w(aeCore.Ae2jKgy(aeCore.Aeqb9gv, aeCore.g[1162]), AeQ2yqy);
                AejB1b();
              }
              aeCore.AeqbbJ(aeCore.g[1163]);
              if (!string.IsNullOrEmpty(err_mess)) aeCore.AekvXk.AejkKZ(err_mess);
              HeaderMode=HeaderModes.None;
            }
            else if (message.Equals(aeCore.g[1169]))
            {
              if (Ae9jVy == null || Ae9jVy.Length == 0) return;
              Ae5x8kQg = aeCore.g[1167];
              HeaderMode = HeaderModes.Message;
              if (aeCore.AekvXk.Aex9w8w0y?.AeJkqJ != null)
              {
                aeCore.AekvXk.Aex9w8w0y.AeJkqJ.AeYbg();
                aeCore.AekvXk.Aex9w8w0y.AeJkqJ = null;
              }
              try
              {
                string? repl_dict_rslt = null;
                var sheet_code = Ae9jVy[0];
                // Appending the separator means the decoded entry's first field must equal
                // Ae9jVy[0] exactly. For example, code "ab" does not match an entry starting with
                // "abc".
                var sheet_code_fltr = sheet_code + aeCore.Ae3kQKK;
                string? first_item = null;
                List<string> other_items = new List<string>();
                // Every matching entry is loaded in turn. first_item ends up as the last match,
                // and repl_dict_rslt holds only the last load's result.
                foreach (var str_itms in AeQ2yqy)
                {
                  var decoded = aeCore.Ae0x3q3jY(str_itms);
                  var aray = decoded.Split(aeCore.Ae3kQKK, StringSplitOptions.None);
                  if (decoded.StartsWith(sheet_code_fltr) && aray.Length == 4)
                  {
                    aeCore.AekvXk.AejkKZ(aeCore.g[1168] + aray[2]);
                    try
                    {
                      aeCore._MainMode = aeCore.MainModes.Sheet;
                      first_item = str_itms;
                      // An entry whose first field is neither "GoogleSheets" nor aeCore.g[1170] is
                      // not loaded and leaves repl_dict_rslt unchanged.
                      if (aray[0] == "GoogleSheets")
                      {
                        repl_dict_rslt = await aeCore.AekvXk.Aej6q1vg(WorkbookHandle.WorkbookKind.GoogleSheets, aray[1], aray[3], context_mod.Ae7vxX5x);
                      }
                      else if (aray[0] == aeCore.g[1170])
                      {
                        repl_dict_rslt = await aeCore.AekvXk.Aej6q1vg(WorkbookHandle.WorkbookKind.ExcelFile, null, aray[3], context_mod.Ae7vxX5x);
                      }
                    }
                    catch (Exception ex)
                    {
                      AeQKwY = aeCore.g[1171];
                      repl_dict_rslt = aeCore.g[1164] + ex.Message;
                    }
                  }
                  else other_items.Add(str_itms);
                }
                if (!string.IsNullOrEmpty(repl_dict_rslt))
                {
                  aeCore.AekvXk.AejkKZ(repl_dict_rslt);
                }
                // first_item moves to the front and the non-matching entries keep their order.
                // Other matching entries are not put back, so they drop out of the list.
                if (!string.IsNullOrWhiteSpace(first_item))
                {
                  AeQ2yqy.Clear();
                  AeQ2yqy.Add(first_item);
                  foreach(var itm in other_items) AeQ2yqy.Add(itm);
                  aeCore.Aejq0q9w(aeCore.Ae2jKgy(aeCore.Aeqb9gv, aeCore.g[1162]), AeQ2yqy);
                  AejB1b();
                }
                aeCore.AeqbbJ(aeCore.g[1163]);
              }
              catch { }
              finally
              {
                HeaderMode = HeaderModes.None;
                // This clears the flag inside the branch; the outer finally clears it again.
                Aej8xy4b = false;
              }
            }
            else if (message.Equals(aeCore.g[1172]))
            {
              if (Ae9jVy == null || Ae9jVy.Length == 0) return;
              var sheet_code = Ae9jVy[0];
              var other_items = new List<string>();
              foreach (var str_itms in AeQ2yqy)
              {
                var decoded = aeCore.Ae0x3q3jY(str_itms);
                // Matching here is by prefix only, without the separator, so a code "ab" also
                // removes entries whose decoded text starts with "abc".
                if (!decoded.StartsWith(sheet_code)) other_items.Add(str_itms);
              }
              AeQ2yqy.Clear();
              foreach (var itm in other_items) AeQ2yqy.Add(itm);
              aeCore.Aejq0q9w(aeCore.Ae2jKgy(aeCore.Aeqb9gv, aeCore.g[1162]), AeQ2yqy);
              AejB1b();

              aeCore.AeqbbJ(aeCore.g[1173]);
            }
          }
          catch { }
        }
        finally
        {
          // Runs on every exit, including the early returns in the branches, so the next message
          // is accepted. No re-render is requested here.
          Aej8xy4b = false;
        }
      }
    }

    }
}
