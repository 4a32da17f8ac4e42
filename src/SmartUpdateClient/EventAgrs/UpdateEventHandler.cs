namespace SmartUpdateClient.EventAgrs
{
    /// <summary>
    /// 更新事件处理程序
    /// </summary>
    /// <param name="updateArgs">更新回调参数</param>
    public delegate void UpdateEventHandler(UpdateArgs updateArgs);
}
