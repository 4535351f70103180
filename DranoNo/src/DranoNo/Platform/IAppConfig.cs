namespace DranoNo.Platform
{
    /// <summary>
    /// Runs after the framework is configured.
    /// </summary>
    public interface IAppConfig
    {
        /// <summary>
        /// Interface to implement functionality to be called at the completion of the DranoNo configuration process
        /// </summary>
        /// <param name="application">The completely programatically configured DranoNo framework instance</param>
        void Configure(IDranoNoApp application);
    }
}
