/*
 * Declares a window collection that creates or adds windows by Guid or string type id and closes
 * one, several or all.
 */
using System;
using System.Collections.Generic;

namespace Cyotek.ApplicationServices {
  public interface IWindows : IComponentCollection<IWindow>, IApplicationComponent {
    IWindow Add(Guid typeId);
    IWindow Add(string typeId);
    bool Close(IWindow window);
    bool Close(IEnumerable<IWindow> windows);
    bool CloseAll();
    IWindow Create(Guid typeId);
    IWindow Create(string typeId);
  }
}
