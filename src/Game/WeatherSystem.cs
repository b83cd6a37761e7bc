/*
 * Manages the weather. SetNextWeather stores a pending type in the current save game.
 * StartNextWeather makes that type the current weather and sets the Liquidum particle flags and
 * the weather music to match. Update fires random thunder emits while a storm lasts. Both Rain and
 * Thunder also water every seeded field through WaterAllSeeds.
 */
using Selnotor.Harvest.Management;
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
namespace Selnotor.Harvest.Game
{
  public class WeatherSystem
  {
    /// <summary>
    /// Seconds until the next thunder emit. Only the thunder branch of Update counts it down, and
    /// only StartNextWeather and Update set it.
    /// </summary>
    public float nextThunderIn;
    public WeatherSystem()
    {
    }

    public void Update()
    {
      // While the player sleeps the countdown is paused rather than reset, so it resumes from the
      // value it had.
      if (GameManager.FlowManager.CurrentSaveGame.CurrentWeather == WeatherTypes.Thunder && GameManager.BattleManager.PlayerCharacter.CurrentStatus != PlayerCharacter.PlayerStatus.asleep)
      {
          this.nextThunderIn -= Time.deltaTime;
          if ((double) this.nextThunderIn >= 0.0)
          {
              return;
          }
          // The integer overload of Range excludes its maximum, so the gap is a whole number of
          // seconds from 8 to 79.
          this.nextThunderIn = UnityEngine.Random.Range(8, 80);
          GameManager.GuiReference.Liquidum.ThunderEmitNow = true;
      }
    }

    public void StartNextWeather()
    {
      // CurrentWeather is assigned first, so the switch on NextWeather sees the same value.
      // NextWeather itself stays unchanged.
      GameManager.FlowManager.CurrentSaveGame.CurrentWeather = GameManager.FlowManager.CurrentSaveGame.NextWeather;
      switch (GameManager.FlowManager.CurrentSaveGame.NextWeather)
      {
        case WeatherTypes.Sunny:
          GameManager.GuiReference.Liquidum.RainEmit = false;
          GameManager.GuiReference.Liquidum.Emit = false;
          GameManager.GuiReference.Liquidum.ThundersActive = false;
          GameManager.GuiReference.Liquidum.UseThunderBolts = false;
          GameManager.MusicMono.PauseWeatherTheme();
          break;
        case WeatherTypes.Rain:
          GameManager.GuiReference.Liquidum.RainEmit = true;
          GameManager.GuiReference.Liquidum.Emit = true;
          GameManager.GuiReference.Liquidum.ThundersActive = false;
          GameManager.GuiReference.Liquidum.UseThunderBolts = false;
          GameManager.MusicMono.PlayWeatherTheme(GameManager.MusicMono.Rain);
          this.WaterAllSeeds();
          break;
        case WeatherTypes.Thunder:
          // The first emit comes 5 to 14 whole seconds after the storm starts, sooner than the
          // later gaps.
          this.nextThunderIn = UnityEngine.Random.Range(5, 15);
          GameManager.GuiReference.Liquidum.RainEmit = true;
          GameManager.GuiReference.Liquidum.Emit = true;
          GameManager.GuiReference.Liquidum.ThundersActive = true;
          GameManager.GuiReference.Liquidum.UseThunderBolts = true;
          GameManager.MusicMono.PlayWeatherTheme(GameManager.MusicMono.Rain);
          this.WaterAllSeeds();
          break;
      }
    }

    public void WaterAllSeeds()
    {
      foreach (Interactable field in GameManager.BattleManager.Fields)
      {
          // Fields without a seed are skipped. Each seeded field gets the same watering time from
          // FlowManager.
          if (field.Saat != null)
          {
              field.Saat.Watered(GameManager.FlowManager.WateredSecondsByRain);
          }
      }
    }

    public void SetNextWeather(WeatherTypes type)
    {
      GameManager.FlowManager.CurrentSaveGame.NextWeather = type;
    }

    public enum WeatherTypes
    {
      Sunny = 0,
      Rain = 1,
      Thunder = 2,
    }
  }
}
