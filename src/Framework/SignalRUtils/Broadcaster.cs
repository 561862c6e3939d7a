/*
 * Pushes change notifications to the connected SignalR clients through the hub context. The client
 * method name is the name of the payload type, and the application id and the action name travel
 * as arguments alongside the data.
 */
namespace SERP.Framework.SignalRUtils {
    using Microsoft.AspNetCore.SignalR;
    using SERP.Framework.SignalRUtils.Enums;
    using System;
    using System.Threading.Tasks;

    public interface IBroadcaster<T> {
        Task BoardcastToEveryone(Guid applicationId, SignalActionEnum action, T data);
    }

    public class Broadcaster<T> : IBroadcaster<T> {
        private readonly IHubContext<BroadcastHub> _hubContext;

        public Broadcaster(IHubContext<BroadcastHub> hubContext) {
            _hubContext = hubContext;
        }

        /// <summary>
        /// Sends to all connections; the applicationId is only an argument, so clients of other
        /// applications receive the message too. With T as ResPartnerEntity the method name is
        /// "ResPartnerEntity".
        /// </summary>
        public Task BoardcastToEveryone(Guid applicationId, SignalActionEnum action, T data) =>
            _hubContext.Clients.All.SendAsync(typeof(T).Name, applicationId, action.ToString(), data);
    }

    public class BroadcastHub : Hub {
    }
}
