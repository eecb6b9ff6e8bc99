// Stand-in for Microsoft.Xna.Framework.GamerServices: Xbox Live, the Guide and avatars, which only
// an Xbox 360 had and MonoGame does not. Nobody signs in, the game is the unpaid trial, the
// marketplace sells nothing and an avatar renderer draws nothing.
using System;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("BibleTriviaAE.Tests")]

namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        /// <summary>
        /// Nothing here can be bought, so this stays the trial; only a test's own call sets it.
        /// </summary>
        public static bool IsTrialMode { get; internal set; } = true;

        /// <summary>
        /// There is no marketplace here: nothing is bought and IsTrialMode stays as it is.
        /// </summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
        }
    }

    /// <summary>
    /// A plain component: there is no Xbox Live service to start.
    /// </summary>
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }
    }

    public class GamerPrivileges
    {
        public bool AllowPurchaseContent { get { return false; } }
    }

    public class Gamer
    {
        public string Gamertag { get; protected set; }

        /// <summary>
        /// Nobody can sign in here, so every pad's entry is null.
        /// </summary>
        public static SignedInGamerCollection SignedInGamers { get; } = new SignedInGamerCollection();
    }

    public class SignedInGamerCollection
    {
        public SignedInGamer this[PlayerIndex index] { get { return null; } }
    }

    public class SignedInGamer : Gamer
    {
        public PlayerIndex PlayerIndex { get; private set; }
        public GamerPrivileges Privileges { get; } = new GamerPrivileges();

        // Nobody signs in or out here, so these never fire.
        public static event EventHandler<SignedInEventArgs> SignedIn { add { } remove { } }
        public static event EventHandler<SignedOutEventArgs> SignedOut { add { } remove { } }
    }

    public class SignedInEventArgs : EventArgs
    {
        public SignedInGamer Gamer { get; private set; }
    }

    public class SignedOutEventArgs : EventArgs
    {
        public SignedInGamer Gamer { get; private set; }
    }

    public enum AvatarBodyType { Male, Female }

    public enum AvatarAnimationPreset { Stand0, Clap, Celebrate, FemaleCry, MaleCry }

    public interface IAvatarAnimation
    {
        TimeSpan CurrentPosition { get; set; }
        TimeSpan Length { get; }
    }

    public class AvatarDescription
    {
        static readonly Random random = new Random();
        byte[] data;

        public AvatarDescription(byte[] data)
        {
            this.data = data;
        }

        /// <summary>
        /// A description holds its body type in its first byte and its height in its second.
        /// </summary>
        public bool IsValid { get { return data != null && data.Length >= 2; } }
        public AvatarBodyType BodyType { get { return data[0] % 2 == 0 ? AvatarBodyType.Male : AvatarBodyType.Female; } }
        public float Height { get { return 0.75f + data[1] / 255f * 0.5f; } }

        public static AvatarDescription CreateRandom()
        {
            byte[] data = new byte[2];
            lock (random)
                random.NextBytes(data);
            return new AvatarDescription(data);
        }

        /// <summary>
        /// Nobody is signed in here, so a gamer's avatar is never found: the result is an
        /// invalid description.
        /// </summary>
        public static IAsyncResult BeginGetFromGamer(Gamer gamer, AsyncCallback callback, object state)
        {
            if (callback != null)
                callback(null);
            return null;
        }

        public static AvatarDescription EndGetFromGamer(IAsyncResult result)
        {
            return new AvatarDescription(new byte[0]);
        }
    }

    /// <summary>
    /// There is no avatar renderer here: it takes the matrices and draws nothing.
    /// </summary>
    public class AvatarRenderer
    {
        public AvatarRenderer(AvatarDescription avatarDescription)
            : this(avatarDescription, true)
        {
        }

        public AvatarRenderer(AvatarDescription avatarDescription, bool useLoadingEffect)
        {
        }

        public Matrix World { get; set; }
        public Matrix View { get; set; }
        public Matrix Projection { get; set; }

        public void Draw(IAvatarAnimation animation)
        {
        }
    }

    /// <summary>
    /// A preset animation without bones: its position runs up to its length, or loops.
    /// </summary>
    public class AvatarAnimation : IAvatarAnimation
    {
        TimeSpan position;
        readonly AvatarAnimationPreset preset;

        public AvatarAnimation(AvatarAnimationPreset animationPreset)
        {
            preset = animationPreset;
            Length = TimeSpan.FromSeconds(2);
        }

        public TimeSpan Length { get; private set; }

        public TimeSpan CurrentPosition
        {
            get { return position; }
            set { position = value; }
        }

        public void Update(TimeSpan elapsedAnimationTime, bool loop)
        {
            position += elapsedAnimationTime;
            if (position < Length)
                return;
            if (loop && Length > TimeSpan.Zero)
                position = TimeSpan.FromTicks(position.Ticks % Length.Ticks);
            else
                position = Length;
        }
    }
}
