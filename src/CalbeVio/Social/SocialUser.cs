using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace CalbeVio.Social
{
  public class SocialUser : ISocialUser
  {
    /// <summary>
    /// Null id and name become empty strings so readers need no null checks; image may stay null.
    /// </summary>
    public SocialUser (string id = null, string userName = null, Texture image = null)
    {
      this.id = id ?? string.Empty;
      this.userName = userName ?? string.Empty;
      this.image = image;
    }

    /// <summary>
    /// A null user throws before the other constructor runs.
    /// </summary>
    public SocialUser (IUserProfile user) : this (user.id, user.userName, user.image)
    {
    }

    /// <summary>
    /// Gets or sets the identifier.
    /// </summary>
    /// <value>The identifier.</value>
    public string id { get; set; }

    /// <summary>
    /// Gets or sets the name of the user.
    /// </summary>
    /// <value>The name of the user.</value>
    public string userName { get; set; }

    /// <summary>
    /// Gets or sets the image.
    /// </summary>
    /// <value>The image.</value>
    public Texture image { get; set; }

    /// <summary>
    /// Clear this instance.
    /// </summary>
    public void Clear ()
    {
      id = string.Empty;
      userName = string.Empty;
      image = null;
    }
  }
}
