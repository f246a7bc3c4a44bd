-- The Lua main the example's CDN serves: updatable mode downloads it, then preloads and runs it.
print("Lua main from the update started")
local frames = 0
function OnGameUpdate()
    frames = frames + 1
    if frames == 5 then CS.UnityEngine.Application.Quit() end
end
