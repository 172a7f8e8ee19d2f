-- The hall's entry module, stored in the content store of base.apk (index "hall").
local Debug = CS.UnityEngine.Debug
local config = CS.Blaze.AppConfigManager.Get(typeof(CS.Blaze.AppConfig))

GameManager = {
    FromGame = function(json)
        Debug.Log("[main.lua] from the game: " .. json)
    end,
}

Debug.Log("[main.lua] hall entry module running (" .. _VERSION .. "), res_version=" .. tostring(config.res_version)
    .. ", res_server=" .. tostring(config.res_server))

return GameManager
