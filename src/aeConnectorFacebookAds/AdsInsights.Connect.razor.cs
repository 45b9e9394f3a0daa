using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Syncfusion.Blazor;
using Syncfusion.Blazor.Grids;
using Syncfusion.XlsIO;
using Microsoft.AspNetCore.Components;
using Syncfusion.Pdf;
using Syncfusion.Blazor.DropDowns;
using System.Timers;

namespace PririTia.aeConnectorFacebookAds
{
    [Route("/facebookads/adsinsights")]
    public partial class AdsInsights
    {
		/* Connection action selected by the tag */
        private async Task OnConnect(object tag)
        {
            // Re-entry guard: a second connect click while one is running returns at once, so
            // IsBusy must be set before the first await below.
            if (IsBusy) return;

            AeJX7g1z = AexxYQ;
            IsBusy = true;

            await InvokeAsync(StateHasChanged);

            try
            {
                /* Handle Exceptions */
                try
                {
                    // The using block bounds the lifetime of the object whose Ae7vxX5x is exposed
                    // through AexvyY; the finally clears AexvyY, so the token timer sees null and
                    // stops itself.
                    using (CancellationScope aexkg = new CancellationScope(AeK3wxJ.Ae7vxX5x))
                    {
                        AexvyY = aexkg.Ae7vxX5x;

                        // The tag is cast to string, so a tag of another type throws
                        // InvalidCastException here, which the catch below turns into an error
                        // message.
                        if ((string)tag == aeCore.g[4842])
                        {
                            /* Connect to all accounts */
                            aeCore.AekvXk.AejkKZ(aeCore.g[4591]);

                            // Identify the access token (default if not provided).
                            await Aeq7jB8b(null, aexkg.Ae7vxX5x);
                        }
                        else if ((string)tag == aeCore.g[4843])
                        {
                            /* Connect to specific ad account configured in the connection */
                            aeCore.AekvXk.AejkKZ(aeCore.g[4594]);

                            // Both the specific-account and create actions need an account in the
                            // connection; when it is empty only the message is set and no call is
                            // made.
                            if(string.IsNullOrEmpty(Ae1qx5g8b))
                            {
                                AeJX7g1z=aeCore.g[4595];
                            }
                            else
                            {
                                // Identify the access token (default if not provided).
                                await Aeq7jB8b(Ae1qx5g8b, aexkg.Ae7vxX5x);
                            }
                        }
                        else if ((string)tag == aeCore.g[4844])
                        {
                            /* Create: Clear the Access token and Account from connection */
                            aeCore.AekvXk.AejkKZ(aeCore.g[4597]);

                            if(string.IsNullOrEmpty(Ae1qx5g8b))
                            {
                                AeJX7g1z=aeCore.g[4595];
                            }
                            else
                            {
                                AeXbzV.AeQ0wYj(Ae1qx5g8b);
                                AeQWj5g();

                                // The account is cleared from the connection only after AeQ0wYj
                                // and AeQWj5g have run with its value.
                                Ae1qx5g8b = null;
                            }
                        }
                        else if ((string)tag == aeCore.g[4780])
                        {
                            /* Implicit Access token Authentication */
                            // Set the Access token.
                            Ae7j4wQv = await AejG6bG(aexkg.Ae7vxX5x);
                        }

                    }
                }
                catch (Exception aegw)
                {
                    // The error text is only written when the message field is not null, so
                    // setting it to null beforehand suppresses error reporting.
                    if(AeJX7g1z != null) AeJX7g1z = aeCore.g[1181] + aegw.Message;
                }
            }
            finally
            {
                // Clearing this before the busy flag drops makes any running token timer stop at
                // its next tick.
                AexvyY=null;

                if(!aeCore.IsOnUiThread)
                    await aeCore.UiContext;

                IsBusy = false;
                StateHasChanged();
            }
        }

        /* Event to fire actions when the account dropdown is closed */
        private async Task OnAccountClosed(ClosedEventArgs args){
            // The busy flag is raised before awaiting so the UI disables input while the list is
            // rebuilt.
            IsBusy = true;
            await InvokeAsync(StateHasChanged);
            
            if(!aeCore.IsOnUiThread)
                await aeCore.UiContext;

            try
            {
                try
                {
                    /* Account List Dropdown Reset */
                    #pragma warning disable CS8073 
                    if (Ae3q2zB != null) {
                        /* Get account from the connection */
                        var aegp = Ae3q2zB;
                        if(aegp!=null){
                            /* Pick all accounts and add the specific account to the list */
                            List<Item> aegq = Aeq9q9yW.ToList();

                            // The live dropdown data replaces the configured list when the
                            // dropdown exists, so items added earlier in the session are counted
                            // in the duplicate check.
                            if(AeG2by != null){
                                var aegr = AeG2by.GetDataList();
                                aegq = aegr.ToList();
                            }
                            
                            /* Check whether the account is already in the list */
                            bool aegs = false;
                            // Matching is by Id only; an account already listed under another name
                            // is not added again.
                            foreach(var aegt in aegq){
                                if(aegt.Key == aegp.Id) { aegs = true; break; }
                            }
                            /* Add the account for this connection if it is not already in the list */
                            if(!aegs){
                                Item aegu = new Item(aegp.Id, aegp.Name);
                                // AeG2by is used without a null check here; the add relies on the
                                // dropdown having been created.
                                await AeG2by.AddItemsAsync(new Item[] { aegu });
                            }

                            /* Load Level and Fields list values for the selected account */
                            AeQBB5w();

                            /* Clear the selection */
                            await AeVb2y.ClearAsync();
                        }
                        #pragma warning restore CS8073
                    }
                }
                catch (Exception aegv)
                {
                    if(AeJX7g1z != null) AeJX7g1z = aeCore.g[1181] + aegv.Message;
                }
            }
            finally
            {
                if(!aeCore.IsOnUiThread)
                    await aeCore.UiContext;

                IsBusy = false;
                StateHasChanged();
            }
        }

        /* Continuous Refresh of Access Token */
        private async void OnAccessTokenTimerEvent(object source, ElapsedEventArgs e)
        {
            // The timer stops once the connect scope has ended or been cancelled, releasing the
            // semaphore only if it is currently held so its count never goes above one.
            if (AexvyY == null || AexvyY.IsCancellationRequested)
            {
                /* Stop the timer */
                AeVZYq.Stop();

                /* If the system is paused, then release the lock for future invocation */
                if (Ae1yvX != null && Ae1yvX.CurrentCount == 0) Ae1yvX.Release();
                // AeXv6b0k acts as a reentrancy flag: timer ticks can overlap because the handler
                // is async void and awaits the server call.
                AeXv6b0k = false;
                return;
            }

            /* Skip start if already running (Example: either due to UI interaction or previous token refreshed) */
            if (AeXv6b0k == true) return;
            
            /* Prepare the system for run with a critical section validation and further interaction lock */
            AeXv6b0k = true;

            /* Get the new token from the server app */
            try
            {
                Ae2gwq  = await AeXbzV.AeQ7wjw(code, AexvyY);
            }
            catch (Exception aehx)
            {
                if(AeJX7g1z != null) AeJX7g1z = aeCore.g[1181] + aehx.Message;

                /* Unlock the system for future interaction */
                AeXv6b0k = false;
                return;
            }

            /* Inference related to Authentication */
            if (Ae2gwq.ContainsKey(aeCore.g[46])) {
                string aeht = Ae2gwq[aeCore.g[46]];
                // For the two refresh-needed replies the timer keeps running; the countdown
                // Aek3bKX drops by one interval per tick and is shown with its prefix, e.g. 60
                // with a step of 5 shows 55.
                if(aeht.Contains(aeCore.g[5251])){
                    /* App Refresh Needed */
                    Aek3bKX=Aek3bKX-AeV9vq2g;
                    Ae3jqK8j=aeCore.g[5252] + Aek3bKX.ToString();
                    await InvokeAsync(StateHasChanged);
                    
                    /* Unlock the system for future interaction */
                    AeXv6b0k = false;
                    // The flag must be reset before returning, or every later tick would be
                    // skipped.
                    return;
                }else if(aeht.Contains(aeCore.g[5253])){
                    /* Status API Refresh Needed */
                    Aek3bKX=Aek3bKX-AeV9vq2g;
                    Ae3jqK8j=aeCore.g[5252] + Aek3bKX.ToString();
                    await InvokeAsync(StateHasChanged);
                    
                    /* Unlock the system for future interaction */
                    AeXv6b0k = false;
                    return;
                }else if(aeht.Contains(aeCore.g[5254])){
                    /* QTS Limit reached: Wait till next Burst */
                    AeJX7g1z=aeCore.g[5255];
                }else if(aeht.Contains(aeCore.g[46])){
                    /* EX error: Possible network or service issue */
                    AeJX7g1z=aeCore.g[451]+aeCore.Aek9zgW(aeCore.g[46], aeht);
                }else{
                    /* Error: Possible timeout */
                    AeJX7g1z=aeCore.g[451]+aeht;
                }
                
                /* Stop the timer */
                AeVZYq.Stop();

                /* If the system is paused, then release the lock for future invocation */
                if (Ae1yvX != null && Ae1yvX.CurrentCount == 0) Ae1yvX.Release();

                // Any other error-bearing reply is final: the timer stops and the waiting caller
                // is released.
            }else if (Ae2gwq.ContainsKey(aeCore.g[30])) {
                /* Client came out of HOST WAIT state */
                AeJX7g1z = AexxYQ;
                // A reply carrying key g[30] ends waiting; a locally held token takes precedence
                // over the one in the reply.
                AeB6k = aeCore.g[4603];
                AeJgx = true;

                /* Store the received token */
                if (!string.IsNullOrEmpty(Aeqv9bg))
                    Ae0xvg = Aeqv9bg;
                else if(Ae2gwq.ContainsKey(aeCore.g[724]))
                    Ae0xvg = Ae2gwq[aeCore.g[724]];

                /* Stop the timer */
                AeVZYq.Stop();

                /* If the system is paused, then release the lock for future invocation */
                if (Ae1yvX != null && Ae1yvX.CurrentCount == 0) Ae1yvX.Release();
            }

            /* Success: Enable further interactions to original state */
            await InvokeAsync(StateHasChanged);
            // The flag is reset after the UI refresh so a tick arriving during the refresh is
            // still skipped.
            AeXv6b0k = false;

            if(!aeCore.IsOnUiThread)
                await aeCore.UiContext;
        }

        /* Level Dropdown change event */
        private async Task OnChangeLevel(SelectEventArgs<string> args)
        {
            AeJX7g1z = AexxYQ;
            IsBusy = true;

            await InvokeAsync(StateHasChanged);

            try
            {
                try
                {
                    // A null event argument leaves the level null, which matches no item, so the
                    // field list ends up empty.
                    AeQ6zW5g = args?.ItemData;

                    using (CancellationScope aexkg = new CancellationScope(AeK3wxJ.Ae7vxX5x))
                    {
                        Aex2wWg = AeQ6zW5g;
                        // When the separator is present, the value keeps only the text starting 3
                        // characters past the separator's start; this assumes the separator is 3
                        // characters long.
                        if(Aex2wWg!=null && Aex2wWg.Contains(aeCore.Ae3kQKK)) Aex2wWg = Aex2wWg.Substring(Aex2wWg.IndexOf(aeCore.Ae3kQKK)+3);

                        /* Clear the Selected Item attributes */
                        Ae9kw5j9g = null;
                        _ad = null;

                        List<string> aegp = new List<string>();

                        /* Get the list of Items whose "Level" attribute is equal to the "args" */
                        Dictionary<string, AdsItemList> aegq = Connector.AeQ1bgW[AeKj6qW];

                        // If the current key has no entry, the lists are still refreshed, with
                        // empty contents.
                        if(aegq.ContainsKey(Aex0vYG)){
                            AdsItemList aegr = aegq[Aex0vYG];
                            List<AdsItem> aegs = aegr.Ae4kw5kY;

                            foreach(AdsItem aegt in aegs)
                            {
                                // Entries are built as name + separator + id, so sorting orders
                                // them by display name with id as the tiebreak.
                                if(aegt.AeXX0xW == Aex2wWg) aegp.Add(aegt.AeVK1bZ + aeCore.Ae3kQKK + aegt.id);
                            }
                            aegp.Sort();
                        }
                    
                        /* Refresh the dropdown lists */
                        AejQ0b3v(aegp);
                        // The second list is emptied because its selections depend on the level
                        // that has just changed.
                        Ae4jyKW(new List<string>());
                    }

                }
                catch (Exception aegu)
                {
                    if(AeJX7g1z != null) AeJX7g1z = aeCore.g[1181] + aegu.Message;
                }
            }
            finally
            {
                if(!aeCore.IsOnUiThread)
                    await aeCore.UiContext;

                IsBusy = false;
                StateHasChanged();
            }
        }

    } /* partial class */
}
