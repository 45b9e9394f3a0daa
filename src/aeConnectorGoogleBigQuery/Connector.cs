#pragma warning disable CA1416
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Threading;
using System.Threading.Tasks;
using System.Text.Json.Nodes;
#if ANDROID
using System.Net.Http;
#endif
namespace PririTia.aeConnectorGoogleBigQuery
{
 internal class Connector
 {
  internal static Connector Ae3vqz8x;
  string baseUrl=aeCore.g[3755];
  JsonDecoder jsonParser=new JsonDecoder();
  bool isRunning { get; set; }=false;
  public Connector()
  {

  }

  public Connector(CommandEngine host)
  {
   Ae3vqz8x=this;
   AeXJ9wj=host;
   string[] allConnectors = { };
   string suffix1 = aeCore.g[2017];
   string suffix2 = aeCore.g[2018];
   foreach (string assemblyPath in allConnectors)
   {
    string fileNameOriginal = aeCore.Ae2jKgy(aeCore.AeQwK3v, assemblyPath + suffix1);
    if (aeCore.AeX5y6qB(fileNameOriginal))
    {
     string fileNameCompiled = aeCore.Ae2jKgy(aeCore.Aeqb9gv, assemblyPath + suffix2);
     bool isUpToDate = aeCore.AeX5y6qB(fileNameCompiled);
     if (isUpToDate)
     {
      DateTime originalTime = aeCore.AeQYg5q(fileNameOriginal);
      DateTime compiledTime = aeCore.AeQYg5q(fileNameCompiled);
      if (originalTime>compiledTime) { isUpToDate=false; }
     }

     if (!isUpToDate)
     {
      aeCore.AeKxXb(fileNameOriginal, fileNameCompiled);
      aeCore.Aeqyg9x(fileNameCompiled, DateTime.Now);
     }
    }
    else
    {
     aeCore.AekvXk.AejkKZ(aeCore.g[2019]+assemblyPath);
    }
   }
  }

  public string AeJW3k8g()
  {
   return AeJB0zv;
  }
  public string AeQB2z9x()
  {
   return Aeq9x8yJ;
  }
  public NameValueCollection Ae2qg4jj()
  {
   return AeQYZ2v;
  }
  async public Task<List<string>> AeQQGW(string action, List<string> values, CancellationTokenSource cts)
  {
   if (cts.IsCancellationRequested) return values;

   if (aeCore.IsOnUiThread==false) await aeCore.UiContext;

   AeQwWX=values;
   isRunning=false;

   if (action==aeCore.g[2020])
   {
    List<string> options = await AeXJ9wj.Ae5qVyv(aeCore.g[3784], values, 700, 800, cts);

    return options;
   }
   else if (action==aeCore.g[3785])
   {
    List<string> options = await AeXJ9wj.Ae5qVyv(aeCore.g[3786], values, 700, 800, cts);

    return options;
   }
   else if (action==aeCore.g[3787])
   {
    List<string> options = await AeXJ9wj.Ae5qVyv(aeCore.g[3788], values, 700, 800, cts);

    return options;
   }

   return values;
  }
  public async Task<object> Aeg9xg(string action, string message, CancellationTokenSource cts)
  {
   if (cts.IsCancellationRequested) return null;

   isRunning=true;

   object result=null;
   if (action==aeCore.g[3789])
    result=await Ae3y2jW(message, cts);
   else if (action==aeCore.g[3790])
    result=await Ae7w5jW(message, cts);

   return result;
  }
  public static string AeJB0zv
  {
   get
   {
    Type type = typeof(Connector);
    string ns=type.Namespace;
    return ns.Replace(aeCore.g[294], string.Empty);
   }
  }
  public static NameValueCollection AeQYZ2v
  {
   get
   {
    NameValueCollection options=new NameValueCollection();
    options.Add(aeCore.g[1287], aeCore.g[1287]);
    options.Add(aeCore.g[3791], aeCore.g[3792]);
    options.Add(aeCore.g[3793], aeCore.g[3794]);

    return options;
   }
  }
  public static CommandEngine AeXJ9wj { get; set; }=null;

  internal static List<string> AeQwWX { get; set; }=new List<string>();

  public static string Aeq9x8yJ { get; }="Google BigQuery";

  async public Task<object> Ae3qZ2yZ(string message, CancellationTokenSource cts)
  {
   if (cts.IsCancellationRequested) return null;

   string account=AeXJ9wj.Ae2x1kQv(aeCore.g[724]);
   if (string.IsNullOrEmpty(account)||account.StartsWith(aeCore.g[117]))
    account=AeXB2z3x.Aeq3jQk();

   AeXB2z3x.AeQ7jq2w(account);
   if (aeCore.IsOnUiThread==false) await aeCore.UiContext;

   return aeCore.AeJ8vqk(aeCore.g[2389]+aeCore.Ae3kQKK+account);
  }

  async public Task<object> Ae3y2jW(string message, CancellationTokenSource cts)
  {
   if (cts.IsCancellationRequested) return null;

   aeTable resultTable=new aeTable();
   string account;
   if (AeXJ9wj.Ae1qZK0x(aeCore.g[1347]))
   {
    account=AeXJ9wj.Ae2x1kQv(aeCore.g[724]);
    if (string.IsNullOrEmpty(account)==false && account.Contains(aeCore.g[56]))
     account=await AeXJ9wj.Ae9qJy0q(account, cts)??string.Empty;
   }
   else
    account=AeXJ9wj.Ae2x1kQv(aeCore.g[724]);

   if (string.IsNullOrEmpty(account)||account.StartsWith(aeCore.g[117]))
    account=AeXB2z3x.Aeq3jQk();

   bool isAuthorized=AeXB2z3x.AegV0k(account);
   if (isAuthorized==false)
   {
    return (aeCore.AeJ8vqk(aeCore.g[2830]+aeCore.Ae3kQKK+account+aeCore.g[2831]));
   }


   string projectId=AeXJ9wj.Ae2x1kQv(aeCore.g[3756]);
   string datasetId=AeXJ9wj.Ae2x1kQv(aeCore.g[3757]);
   string tableId=AeXJ9wj.Ae2x1kQv(aeCore.g[3758]);
   List<string> fields=AeXJ9wj.Aeq7k3bZ(aeCore.g[2546]);

   string selectedFields=null;
   foreach (string field in fields)
   {
    if (field.Contains(aeCore.Ae3kQKK))
    {
     if (selectedFields!=null) selectedFields+=",";
     selectedFields+=field.Substring(0, field.IndexOf(aeCore.Ae3kQKK));
    }
   }

   try
   {
    string requestUrl=baseUrl+aeCore.g[3759]+projectId+aeCore.g[3760]+datasetId+aeCore.g[3761]+tableId+aeCore.g[3762]+selectedFields;
    if (string.IsNullOrEmpty(AeXJ9wj.AeJJVZ)==false) requestUrl+=aeCore.g[3629]+AeXJ9wj.AeJJVZ;

    string accessToken = await AeXB2z3x.Ae8bKb(account, false, cts);
    if (string.IsNullOrEmpty(accessToken))
     return new List<string>{aeCore.g[3630] + aeCore.Ae3kQKK + account};

    string pageToken=null;
    string baseRequestUrl=requestUrl;
    do
    {
     string response = await aeCore.Ae8kzxX("GET", requestUrl, accessToken, null, "application/json", null, false, 100, cts);

     aeCore.AeJQqg(aeCore.g[3763], 0, 0, response);

     if (cts.IsCancellationRequested)
     {
      message=aeCore.g[47];
      pageToken=null;
      continue;
     }

     if (string.IsNullOrEmpty(response))
     {
      pageToken=null;
      continue;
     }

     if (response.StartsWith(aeCore.g[56]))
     {
      message=response;
      pageToken=null;
      continue;
     }

     object[,] decoded = jsonParser.JsonDecode(response, aeCore.g[763]);
     aeTable pageTable = new aeTable(decoded, true);
     if (resultTable.Ae2xw3gb==0) resultTable=pageTable; else resultTable=resultTable.Ae2jk7vJ(pageTable);
        
     JsonNode root = JsonNode.Parse(response);
     pageToken=root[aeCore.g[1082]]?.ToString();

     requestUrl=baseRequestUrl+aeCore.g[1083]+pageToken;
    } while (string.IsNullOrEmpty(pageToken)==false);

    // adding dimension names to columns
    if (fields.Count!=resultTable.Aejk8zw.Count)
    {
     for (int i = 0; i<resultTable.Aejk8zw.Count; i++)
     {
      resultTable.Aejk8zw[i]=resultTable.Aejk8zw[i].Replace(aeCore.g[3764], aeCore.g[3765]);
     }
     aeTable collapsedTable = resultTable.AeQGQX();
     if (fields.Count==resultTable.Aejk8zw.Count) resultTable = collapsedTable;
    }

    if (fields.Count==resultTable.Aejk8zw.Count)
    {
     for (int i = 0; i<fields.Count; i++)
     {
      string fieldEntry = fields[i];
      string columnName = fieldEntry.Substring(0, fieldEntry.IndexOf(aeCore.Ae3kQKK));
      resultTable.Aejk8zw[i] = columnName;
      if (fieldEntry.EndsWith(aeCore.g[2644]))
      {
       DateTime?[] dates = resultTable.AeJv7q5z(i);
       resultTable.AeXZBk(i, dates);
      }
      else if (resultTable.Ae3xzj4x[i]==1 && (fieldEntry.EndsWith(aeCore.g[3766]) || fieldEntry.EndsWith(aeCore.g[2648])))
      {
       string firstValue = resultTable.Aex1xZK[i][0];
       if (firstValue.Length<16)
       {
        double?[] numbers = resultTable.AeQG4bZ(i);
        resultTable.AeXZBk(i, numbers);
       }
      }
     }
    }

    object[] rows = resultTable.objects();

    return rows;
   }
   catch (Exception ex)
   {
    message=aeCore.g[451]+ex.Message;
   }

   return aeCore.AeJ8vqk(aeCore.g[451]+message);
  }
  async public Task<object> Ae7w5jW(string message, CancellationTokenSource cts)
  {
   if (cts.IsCancellationRequested) return null;

   aeTable resultTable=new aeTable();
   string account;
   if (AeXJ9wj.Ae1qZK0x(aeCore.g[1347]))
   {
    account=AeXJ9wj.Ae2x1kQv(aeCore.g[724]);
    if (string.IsNullOrEmpty(account)==false && account.Contains(aeCore.g[56]))
     account=await AeXJ9wj.Ae9qJy0q(account, cts)??string.Empty;
   }
   else
    account=AeXJ9wj.Ae2x1kQv(aeCore.g[724]);

   if (string.IsNullOrEmpty(account)||account.StartsWith(aeCore.g[117]))
    account=AeXB2z3x.Aeq3jQk();

   bool isAuthorized=AeXB2z3x.AegV0k(account);
   if (isAuthorized==false)
   {
    return (aeCore.AeJ8vqk(aeCore.g[2830]+aeCore.Ae3kQKK+account+aeCore.g[2831]));
   }


   string projectId=AeXJ9wj.Ae2x1kQv(aeCore.g[3756]);
   string datasetId=AeXJ9wj.Ae2x1kQv(aeCore.g[3757]);
   List<string> queryLines=AeXJ9wj.Aeq7k3bZ(aeCore.g[2173]);

   string queryText=null;
   foreach (string line in queryLines)
   {
    queryText+=line+" ";
   }

   List<string> schemaFields=new List<string>();
   try
   {
    string requestUrl=baseUrl+aeCore.g[3759]+projectId+aeCore.g[3767];
    if (string.IsNullOrEmpty(AeXJ9wj.AeJJVZ)==false) requestUrl+=aeCore.g[2823]+AeXJ9wj.AeJJVZ;

    string accessToken = await AeXB2z3x.Ae8bKb(account, false, cts);
    if (string.IsNullOrEmpty(accessToken))
     return new List<string>{aeCore.g[3630] + aeCore.Ae3kQKK + account};

    string requestBody="{ "+
     "\"kind\": \"bigquery#queryRequest\", "+
     "\"defaultDataset\": { \"datasetId\": \""+datasetId+"\", \"projectId\": \""+projectId+"\" }, "+
     "\"maxResults\": 1000, "+
     "\"timeoutMs\": 110000, "+
     "\"useLegacySql\": false, "+
     "\"query\": \""+queryText+"\" "+
     "}";

    string pageToken=null;

    string baseRequestUrl = requestUrl;

    do
    {
     string response = await aeCore.Ae8kzxX("POST", requestUrl, accessToken, null, "application/json", requestBody, false, 100, cts);

     aeCore.AeJQqg(aeCore.g[3768], 0, 0, response);

     if (cts.IsCancellationRequested)
     {
      message = aeCore.g[47];
      pageToken=null;
      continue;
     }

     if (string.IsNullOrEmpty(response))
     {
      pageToken=null;
      continue;
     }

     if (response.StartsWith(aeCore.g[56]))
     {
      message = response;
      pageToken=null;
      continue;
     }

     JsonNode root = JsonNode.Parse(response);
     JsonNode fieldsNode = root[aeCore.g[3769]]?[aeCore.g[1358]];
     if (fieldsNode is JsonArray level1Array)
     {
      foreach (JsonNode level1Field in level1Array)
      {
       JsonNode level1Children = level1Field[aeCore.g[1358]];

       if (level1Children is JsonArray level2Array)
       {
        string level1Name=level1Field[aeCore.g[563]]?.ToString();

        foreach (JsonNode level2Field in level2Array)
        {

         JsonNode level2Children = level2Field[aeCore.g[1358]];

         if (level2Children is JsonArray level3Array)
         {
          string level2Name=level2Field[aeCore.g[563]]?.ToString();

          foreach (JsonNode level3Field in level3Array)
          {

           JsonNode level3Children = level3Field[aeCore.g[1358]];

           if (level3Children is JsonArray level4Array)
           {
            string level3Name=level3Field[aeCore.g[563]]?.ToString();

            foreach (JsonNode level4Field in level4Array)
            {

             JsonNode level4Children = level4Field[aeCore.g[1358]];

             if (level4Children is JsonArray level5Array)
             {
              string level4Name=level4Field[aeCore.g[563]]?.ToString();

              foreach (JsonNode level5Field in level5Array)
              {
               string level5Name = level5Field[aeCore.g[563]]?.ToString()+(aeCore.Ae3kQKK)+level5Field[aeCore.g[165]]?.ToString();
               schemaFields.Add(level1Name+"."+level2Name+"."+level3Name+"."+level4Name+"."+level5Name);
              }
             }
             else
             {
              string level4Name=level4Field[aeCore.g[563]]?.ToString() + (aeCore.Ae3kQKK)+level4Field[aeCore.g[165]]?.ToString();
              schemaFields.Add(level1Name+"."+level2Name+"."+level3Name+"."+level4Name);
             }
            }
           }
           else
           {
            string level3Name=level3Field[aeCore.g[563]]?.ToString() + (aeCore.Ae3kQKK)+level3Field[aeCore.g[165]]?.ToString();
            schemaFields.Add(level1Name+"."+level2Name+"."+level3Name);
           }
          }
         }
         else
         {
          string level2Name=level2Field[aeCore.g[563]]?.ToString() + (aeCore.Ae3kQKK)+level2Field[aeCore.g[165]]?.ToString();
          schemaFields.Add(level1Name+"."+level2Name);
         }
        }
       }
       else
       {
        string level1Name=level1Field[aeCore.g[563]]?.ToString() + (aeCore.Ae3kQKK)+level1Field[aeCore.g[165]]?.ToString();
        schemaFields.Add(level1Name);
       }
      }
     }

     object[,] decoded = jsonParser.JsonDecode(response, aeCore.g[763]);
     aeTable pageTable = new aeTable(decoded, true);
     if (resultTable.Ae2xw3gb==0) resultTable=pageTable; else resultTable=resultTable.Ae2jk7vJ(pageTable);
        

     pageToken=root[aeCore.g[1082]]?.ToString();

     requestUrl=baseRequestUrl+aeCore.g[1083]+pageToken;
    } while (string.IsNullOrEmpty(pageToken)==false);


    // adding dimension names to columns
    if (schemaFields.Count!=resultTable.Aejk8zw.Count)
    {
     for (int i = 0; i<resultTable.Aejk8zw.Count; i++)
     {
      resultTable.Aejk8zw[i]=resultTable.Aejk8zw[i].Replace(aeCore.g[3764], aeCore.g[3765]);
     }
     aeTable collapsedTable = resultTable.AeQGQX();
     if (schemaFields.Count==resultTable.Aejk8zw.Count) resultTable = collapsedTable;
    }

    if (schemaFields.Count==resultTable.Aejk8zw.Count)
    {
     for (int i = 0; i<schemaFields.Count; i++)
     {
      string fieldEntry = schemaFields[i];
      string columnName = fieldEntry.Substring(0, fieldEntry.IndexOf(aeCore.Ae3kQKK));
      resultTable.Aejk8zw[i] = columnName;
      if (fieldEntry.EndsWith(aeCore.g[2644]))
      {
       DateTime?[] dates = resultTable.AeJv7q5z(i);
       resultTable.AeXZBk(i, dates);
      }
      else if (resultTable.Ae3xzj4x[i]==1 && (fieldEntry.EndsWith(aeCore.g[3766]) || fieldEntry.EndsWith(aeCore.g[2646]) || fieldEntry.EndsWith(aeCore.g[3770]) || fieldEntry.EndsWith(aeCore.g[2648])))
      {
       string firstValue = resultTable.Aex1xZK[i][0];
       if (firstValue.Length<16)
       {
        double?[] numbers = resultTable.AeQG4bZ(i);
        resultTable.AeXZBk(i, numbers);
       }
      }
     }
    }

    object[] rows = resultTable.objects();

    return rows;
   }
   catch (Exception ex)
   {
    message = aeCore.g[451] + ex.Message;
   }

   return aeCore.AeJ8vqk(aeCore.g[451]+message);
  }

  async internal Task<List<string>> AejW6g7v(string account, CancellationTokenSource cts)
  {
   if (cts.IsCancellationRequested) return null;

   List<string> projects=new List<string>();
   try
   {
    string requestUrl=baseUrl+aeCore.g[3771];
    if (string.IsNullOrEmpty(AeXJ9wj.AeJJVZ)==false) requestUrl+=aeCore.g[3629]+AeXJ9wj.AeJJVZ;

    string accessToken = await AeXB2z3x.Ae8bKb(account, false, cts);
    if (string.IsNullOrEmpty(accessToken))
     return new List<string>{aeCore.g[3630] + aeCore.Ae3kQKK + account};

    string pageToken=null;
    string baseRequestUrl = requestUrl;
    do
    {
     string response = await aeCore.Ae8kzxX("GET", requestUrl, accessToken, null, "application/json", null, false, 100, cts);

     aeCore.AeJQqg(aeCore.g[3772], 0, 0, response);

     if (cts.IsCancellationRequested)
     {
      pageToken=null;
      continue;
     }

     if (string.IsNullOrEmpty(response))
     {
      pageToken=null;
      continue;
     }

     if (response.StartsWith(aeCore.g[56]))
     {
      pageToken=null;
      continue;
     }

     object[,] decoded = jsonParser.JsonDecode(response, aeCore.g[3773], aeCore.g[280]);

     if (decoded.GetLength(0)>1)
     {
      for (int row = 1; row<decoded.GetLength(0); row++)
      {
       string id=null;
       string label=null;
       for (int col = 1; col<decoded.GetLength(1); col++)
       {
        if (decoded[0, col].Equals(aeCore.g[1085])) id=decoded[row, col]?.ToString();
        if (decoded[0, col].Equals(aeCore.g[3774])) label=decoded[row, col]?.ToString();
       }
       if (string.IsNullOrEmpty(id)==false)
         projects.Add(label+(aeCore.Ae3kQKK)+id);
      }
     }

     pageToken=null;
     decoded=jsonParser.JsonDecode(response);
     if (decoded != null && decoded.GetLength(0)>1)
     {
      for (int col = 0; col<decoded.GetLength(1); col++)
      {
       if (decoded[0, col]?.ToString()==aeCore.g[1082])
       {
        pageToken=decoded[1, col]?.ToString();
        break;
       }
      }
     }

     requestUrl=baseRequestUrl+aeCore.g[1083]+pageToken;
    } while (string.IsNullOrEmpty(pageToken)==false);

    return projects;
   }
   catch (Exception ex)
   {
    account = aeCore.g[451] + ex.Message;
   }

   return new List<string>{account};
  }

  async internal Task<List<string>> AejwG9k(string account, string projectId, CancellationTokenSource cts)
  {
   if (cts.IsCancellationRequested) return null;

   List<string> datasets=new List<string>();
   try
   {
    string requestUrl=baseUrl+aeCore.g[3759]+projectId+aeCore.g[3775];
    if (string.IsNullOrEmpty(AeXJ9wj.AeJJVZ)==false) requestUrl+=aeCore.g[3629]+AeXJ9wj.AeJJVZ;

    string accessToken = await AeXB2z3x.Ae8bKb(account, false, cts);
    if (string.IsNullOrEmpty(accessToken))
     return new List<string>{aeCore.g[3630] + aeCore.Ae3kQKK + account};

    string pageToken=null;
    string baseRequestUrl = requestUrl;
    do
    {
     string response = await aeCore.Ae8kzxX("GET", requestUrl, accessToken, null, "application/json", null, false, 100, cts);

     aeCore.AeJQqg(aeCore.g[3776], 0, 0, response);

     if (cts.IsCancellationRequested)
     {
      pageToken=null;
      continue;
     }

     if (string.IsNullOrEmpty(response))
     {
      pageToken=null;
      continue;
     }

     if (response.StartsWith(aeCore.g[56]))
     {
      pageToken=null;
      continue;
     }

     object[,] decoded = jsonParser.JsonDecode(response, aeCore.g[3777], aeCore.g[280]);

     if (decoded.GetLength(0)>1)
     {
      for (int row = 1; row<decoded.GetLength(0); row++)
      {
       string id=null;
       for (int col = 1; col<decoded.GetLength(1); col++)
       {
        if (decoded[0, col].Equals(aeCore.g[3778])) id=decoded[row, col]?.ToString();
       }
       if (string.IsNullOrEmpty(id)==false)
         datasets.Add(id);
      }
     }

     pageToken=null;
     decoded=jsonParser.JsonDecode(response);
     if (decoded != null && decoded.GetLength(0)>1)
     {
      for (int col = 0; col<decoded.GetLength(1); col++)
      {
       if (decoded[0, col]?.ToString()==aeCore.g[1082])
       {
        pageToken=decoded[1, col]?.ToString();
        break;
       }
      }
     }

     requestUrl=baseRequestUrl+aeCore.g[1083]+pageToken;
    } while (string.IsNullOrEmpty(pageToken)==false);

    return datasets;
   }
   catch (Exception ex)
   {
    account = aeCore.g[451] + ex.Message;
   }

   return new List<string>{account};
  }

  async internal Task<List<string>> AeX7kQz(string account, string projectId, string datasetId, CancellationTokenSource cts)
  {
   if (cts.IsCancellationRequested) return null;

   List<string> tables=new List<string>();
   try
   {
    string requestUrl=baseUrl+aeCore.g[3759]+projectId+aeCore.g[3760]+datasetId+aeCore.g[3779];
    if (string.IsNullOrEmpty(AeXJ9wj.AeJJVZ)==false) requestUrl+=aeCore.g[3629]+AeXJ9wj.AeJJVZ;

    string accessToken = await AeXB2z3x.Ae8bKb(account, false, cts);
    if (string.IsNullOrEmpty(accessToken))
     return new List<string>{aeCore.g[3630] + aeCore.Ae3kQKK + account};

    string pageToken=null;
    string baseRequestUrl = requestUrl;
    do
    {
     string response = await aeCore.Ae8kzxX("GET", requestUrl, accessToken, null, "application/json", null, false, 100, cts);

     aeCore.AeJQqg(aeCore.g[3780], 0, 0, response);

     if (cts.IsCancellationRequested)
     {
      pageToken=null;
      continue;
     }

     if (string.IsNullOrEmpty(response))
     {
      pageToken=null;
      continue;
     }

     if (response.StartsWith(aeCore.g[56]))
     {
      pageToken=null;
      continue;
     }

     object[,] decoded = jsonParser.JsonDecode(response, aeCore.g[3781], aeCore.g[280]);

     if (decoded.GetLength(0)>1)
     {
      for (int row = 1; row<decoded.GetLength(0); row++)
      {
       string id=null;
       for (int col = 1; col<decoded.GetLength(1); col++)
       {
        if (decoded[0, col].Equals(aeCore.g[3782])) id=decoded[row, col]?.ToString();
       }
       if (string.IsNullOrEmpty(id)==false)
         tables.Add(id);
      }
     }

     pageToken=null;
     decoded=jsonParser.JsonDecode(response);
     if (decoded != null && decoded.GetLength(0)>1)
     {
      for (int col = 0; col<decoded.GetLength(1); col++)
      {
       if (decoded[0, col]?.ToString()==aeCore.g[1082])
       {
        pageToken=decoded[1, col]?.ToString();
        break;
       }
      }
     }

     requestUrl=baseRequestUrl+aeCore.g[1083]+pageToken;
    } while (string.IsNullOrEmpty(pageToken)==false);

    return tables;
   }
   catch (Exception ex)
   {
    account = aeCore.g[451] + ex.Message;
   }

   return new List<string>{account};
  }

  async internal Task<List<string>> AeJxz4v(string account, string projectId, string datasetId, string tableId, CancellationTokenSource cts)
  {
   if (cts.IsCancellationRequested) return null;

   List<string> schemaFields=new List<string>();
   try
   {
    string requestUrl=baseUrl+aeCore.g[3759]+projectId+aeCore.g[3760]+datasetId+aeCore.g[3761]+tableId;
    if (string.IsNullOrEmpty(AeXJ9wj.AeJJVZ)==false) requestUrl+=aeCore.g[2823]+AeXJ9wj.AeJJVZ;

    string accessToken = await AeXB2z3x.Ae8bKb(account, false, cts);
    if (string.IsNullOrEmpty(accessToken))
     return new List<string>{aeCore.g[3630] + aeCore.Ae3kQKK + account};

    string pageToken=null;

    string baseRequestUrl = requestUrl;

    do
    {
     string response = await aeCore.Ae8kzxX("GET", requestUrl, accessToken, null, "application/json", null, false, 100, cts);

     aeCore.AeJQqg(aeCore.g[3783], 0, 0, response);

     if (cts.IsCancellationRequested)
     {
      pageToken=null;
      continue;
     }

     if (string.IsNullOrEmpty(response))
     {
      pageToken=null;
      continue;
     }

     if (response.StartsWith(aeCore.g[56]))
     {
      pageToken=null;
      continue;
     }

     JsonNode root = JsonNode.Parse(response);
     JsonNode fieldsNode = root[aeCore.g[3769]]?[aeCore.g[1358]];
     if (fieldsNode is JsonArray level1Array)
     {
      foreach (JsonNode level1Field in level1Array)
      {
       JsonNode level1Children = level1Field[aeCore.g[1358]];

       if (level1Children is JsonArray level2Array)
       {
        string level1Name=level1Field[aeCore.g[563]]?.ToString();

        foreach (JsonNode level2Field in level2Array)
        {

         JsonNode level2Children = level2Field[aeCore.g[1358]];

         if (level2Children is JsonArray level3Array)
         {
          string level2Name=level2Field[aeCore.g[563]]?.ToString();

          foreach (JsonNode level3Field in level3Array)
          {

           JsonNode level3Children = level3Field[aeCore.g[1358]];

           if (level3Children is JsonArray level4Array)
           {
            string level3Name=level3Field[aeCore.g[563]]?.ToString();

            foreach (JsonNode level4Field in level4Array)
            {

             JsonNode level4Children = level4Field[aeCore.g[1358]];

             if (level4Children is JsonArray level5Array)
             {
              string level4Name=level4Field[aeCore.g[563]]?.ToString();

              foreach (JsonNode level5Field in level5Array)
              {
               string level5Name = level5Field[aeCore.g[563]]?.ToString()+(aeCore.Ae3kQKK)+level5Field[aeCore.g[165]]?.ToString();
               schemaFields.Add(level1Name+"."+level2Name+"."+level3Name+"."+level4Name+"."+level5Name);
              }
             }
             else
             {
              string level4Name=level4Field[aeCore.g[563]]?.ToString() + (aeCore.Ae3kQKK)+level4Field[aeCore.g[165]]?.ToString();
              schemaFields.Add(level1Name+"."+level2Name+"."+level3Name+"."+level4Name);
             }
            }
           }
           else
           {
            string level3Name=level3Field[aeCore.g[563]]?.ToString() + (aeCore.Ae3kQKK)+level3Field[aeCore.g[165]]?.ToString();
            schemaFields.Add(level1Name+"."+level2Name+"."+level3Name);
           }
          }
         }
         else
         {
          string level2Name=level2Field[aeCore.g[563]]?.ToString() + (aeCore.Ae3kQKK)+level2Field[aeCore.g[165]]?.ToString();
          schemaFields.Add(level1Name+"."+level2Name);
         }
        }
       }
       else
       {
        string level1Name=level1Field[aeCore.g[563]]?.ToString() + (aeCore.Ae3kQKK)+level1Field[aeCore.g[165]]?.ToString();
        schemaFields.Add(level1Name);
       }
      }
     }
        
     pageToken=root[aeCore.g[1082]]?.ToString();

     requestUrl=baseRequestUrl+aeCore.g[1083]+pageToken;
    } while (string.IsNullOrEmpty(pageToken)==false);

    return schemaFields;
   }
   catch (Exception ex)
   {
    account = aeCore.g[451] + ex.Message;
   }

   return new List<string>{account};
  }

 }
}
