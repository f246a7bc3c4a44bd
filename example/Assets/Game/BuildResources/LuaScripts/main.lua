-- The example's Lua main: says it runs, counts frames through OnGameUpdate and quits after a few.
-- With GAME_SERVER_PORT set (the example's --game-server), it opens the game channel to 127.0.0.1 on that
-- port instead, sends one JSON message and quits when NetMsg gets it back.
print("Lua main started")
local frames = 0
local port = tonumber(CS.System.Environment.GetEnvironmentVariable("GAME_SERVER_PORT"))
local channel, sent
function SDK_GetIpType(ip, port, family)
    channel:Connect(CS.System.Net.IPAddress.Parse(ip), port)
end
function NetMsg(json)
    print("NetMsg: " .. json)
    CS.UnityEngine.Application.Quit()
end
if port then
    channel = CS.Game.Runtime.ClientApp.Network:CreateNetworkChannel("game", CS.GameFramework.Network.ServiceType.Tcp, CS.Game.Runtime.NetworkChannelHelper())
    CS.Game.Runtime.ClientApp.SDK:GetIpType("127.0.0.1", port)
end
function OnGameUpdate(elapseSeconds, realElapseSeconds)
    frames = frames + 1
    if channel and channel.Connected and not sent then
        sent = true
        CS.Game.Runtime.NetworkChannelExtension.SendMessage(channel, '{"cmd":"hello","from":"Lua main"}')
    elseif not channel and frames == 5 then
        print("Lua main quits after " .. frames .. " frames")
        CS.UnityEngine.Application.Quit()
    end
end
