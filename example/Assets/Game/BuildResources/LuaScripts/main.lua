-- The example's Lua main: says it runs, counts frames through OnGameUpdate and quits after a few.
print("Lua main started")
local frames = 0
function OnGameUpdate(elapseSeconds, realElapseSeconds)
    frames = frames + 1
    if frames == 5 then
        print("Lua main quits after " .. frames .. " frames")
        CS.UnityEngine.Application.Quit()
    end
end
