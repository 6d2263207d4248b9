/*
 * UI pieces set up from a view model, with an optional callback.
 */
using System;

public interface IUIInit<T> {
    void Init(T viewModel, Action Callback = null);
}
