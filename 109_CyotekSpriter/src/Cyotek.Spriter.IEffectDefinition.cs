/*
 * Describes an effect by kind, name, settings type and small image, and returns an Image built
 * from a SpriteImage and a settings object.
 */
using System;
using System.Drawing;

namespace Cyotek.Spriter
{
  public interface IEffectDefinition
  {
    #region Properties

    EffectType EffectType { get; }

    string Name { get; }

    Type SettingsType { get; }

    Image SmallImage { get; }

    #endregion

    #region Methods

    Image ProcessImage(SpriteImage image, object settings);

    #endregion
  }
}
