/*
 * Runs the core executable as a child process and exchanges one JSON line per request and reply
 * over its standard input and output. A semaphore keeps one exchange in flight. Each call first
 * lets the restoration helper replay saved pending-session text to the core. After account and
 * session actions it exports the pending session, sealed with the device key, and writes it to the
 * vault store. Failures carry the core's error text and any data payload.
 */
using System.Diagnostics;
using System.Text.Encodings.Web; using System.Text.Json; using System.Text.Json.Nodes;
namespace DalviNia;
public sealed class BridgeException(string message, JsonObject payload) : IOException(message) { public JsonObject Payload { get; } = payload; }
public sealed class GoClient : IAsyncDisposable {
    /// <summary>
    /// Replies carry no routing, so only one request may await the next line; parallel calls would
    /// read each other's replies.
    /// </summary>
    readonly Process process; readonly BoundedLineReader replies; readonly SemaphoreSlim serial = new(1,1);
    readonly PendingSessionStore pending; readonly SessionRestoration restoration;
    /// <summary>
    /// Actions after which the core's pending session is exported and persisted, or cleared.
    /// </summary>
    static readonly HashSet<string> SessionActions = new() { "passwordConnect", "autoConnect", "completePairing", "importRecovery", "cancelPairing", "regeneratePairing", "vaultReset", "disconnect", "requestAccountDeletion" };
    public GoClient(){
        var dir=Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),"DalviNia","vault"); Directory.CreateDirectory(dir);
        pending = new(dir); restoration = new(pending);
        var executable=Path.Combine(AppContext.BaseDirectory,"dalvinia-core.exe");
        // No byte-order mark is written to stdin, so the first JSON line starts cleanly.
        var info=new ProcessStartInfo(executable){UseShellExecute=false,RedirectStandardInput=true,RedirectStandardOutput=true,RedirectStandardError=true,CreateNoWindow=true,StandardInputEncoding=new System.Text.UTF8Encoding(false),StandardOutputEncoding=System.Text.Encoding.UTF8}; info.ArgumentList.Add("--vault-dir"); info.ArgumentList.Add(dir);
        process=Process.Start(info)??throw new IOException(L10n.Text("无法启动 Go 核心")); replies=new(process.StandardOutput.BaseStream);
        // Standard error is read and discarded so the child cannot stall on a full pipe.
        process.ErrorDataReceived+=(_,_)=>{}; process.BeginErrorReadLine();
    }
    public Task<JsonNode> Call(string action,JsonObject args=null)=>Task.Run(()=>CallInBackground(action,args));
    async Task<JsonNode> CallInBackground(string action,JsonObject args){
        await serial.WaitAsync();
        try{
            // Runs before every action, inside the lock.
            await restoration.Ensure(async saved=>await Invoke("restorePendingSession",new(){["text"]=saved,["passphrase"]=DeviceSecret.PendingKey()}));
            Exception failure=null; JsonNode result=null;
            // The error is held back so a failed session action still gets its pending session
            // exported before rethrowing.
            try{result=await Invoke(action,args);}catch(Exception error){failure=error;}
            if(SessionActions.Contains(action)){
                // If exporting or storing throws, one BridgeException joins the action's message
                // and the export message, keeping the action's payload.
                try{
                    // After reset, disconnect or deletion succeeds, the stored text is emptied and
                    // no export is made.
                    if(failure==null&&action is "vaultReset" or "disconnect" or "requestAccountDeletion"){pending.Write("");restoration.Reauthenticated();return result;}
                    if(restoration.Failed&&action is "passwordConnect" or "autoConnect")DeviceSecret.ResetPendingKey();
                    var exported=await Invoke("exportPendingSession",new(){["passphrase"]=DeviceSecret.PendingKey()});
                    // After a failed restore, a failed action with an empty export leaves the
                    // stored text untouched; otherwise the export, or an empty string, is written.
                    if(!restoration.Failed||(!string.IsNullOrEmpty(exported?.GetValue<string>())||failure==null)){pending.Write(exported?.GetValue<string>()??"");if(failure==null)restoration.Reauthenticated();}
                }catch(Exception export){var payload=(failure as BridgeException)?.Payload??result as JsonObject;throw new BridgeException((failure==null?"":failure.Message+"; ")+export.Message,payload);}
            }
            // Rethrows with the original stack trace.
            if(failure!=null)System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(failure).Throw();
            if(restoration.Failed&&action is "status" or "requireAccount"&&result is JsonObject data)data["sessionRestoreNotice"]=L10n.Text("待处理会话无法恢复，请重新验证邮箱。");
            return result;
        }finally{serial.Release();}
    }
    async Task<JsonNode> Invoke(string action,JsonObject args){
        // Works on a copy so the caller's object is not changed; id and action override any keys
        // of those names.
        string id=Guid.NewGuid().ToString(); args=args?.DeepClone().AsObject()??new(); args["id"]=id; args["action"]=action;
        await process.StandardInput.WriteLineAsync(args.ToJsonString());await process.StandardInput.FlushAsync();
        using CancellationTokenSource timeout=new(TimeSpan.FromSeconds(120));
        // A timeout or oversized line kills the core, so no late reply can be read by a later
        // call.
        string line;try{line=await replies.ReadAsync(64*1024*1024,timeout.Token);}catch{if(!process.HasExited)process.Kill();throw;}
        var reply=JsonNode.Parse(line)?.AsObject()??throw new IOException(L10n.Text("Go 核心返回了无效响应"));
        if(reply["id"]?.GetValue<string>()!=id)throw new IOException(L10n.Text("Go 核心响应序号不匹配"));
        // Data is cloned so the returned node is detached from the parsed reply.
        if(reply["ok"]?.GetValue<bool>()!=true)throw new BridgeException(reply["error"]?.GetValue<string>()??L10n.Text("操作失败"),reply["data"]?.DeepClone() as JsonObject);return reply["data"]?.DeepClone();
    }
    /// <summary>
    /// Waits for any call in progress, closes stdin, and kills the core if it has not exited within
    /// 5 seconds.
    /// </summary>
    public async ValueTask DisposeAsync(){await serial.WaitAsync();try{process.StandardInput.Close();using CancellationTokenSource timeout=new(TimeSpan.FromSeconds(5));try{await process.WaitForExitAsync(timeout.Token);}catch(OperationCanceledException){process.Kill();}process.Dispose();}finally{serial.Release();serial.Dispose();}}
}
