/*
 * Callback delegates, one for success and one for failure that carries the exception.
 */
using System;

namespace MyBeautyFactory
{
    public delegate void OnSuccess();
    public delegate void OnFailure(Exception e);
}
