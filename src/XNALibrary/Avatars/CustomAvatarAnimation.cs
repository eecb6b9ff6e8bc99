using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace XNALibrary.Avatars
{
    /// <summary>
    /// A custom avatar clip as the content pipeline stores it.
    /// </summary>
    public class CustomAvatarAnimationData
    {
        public string Name;
        public TimeSpan Length;
        public List<Keyframe> Keyframes = new List<Keyframe>();
        public List<AvatarExpressionKeyFrame> ExpressionKeyframes = new List<AvatarExpressionKeyFrame>();
    }

    /// <summary>
    /// One bone's transform at a time in the clip.
    /// </summary>
    public class Keyframe
    {
        public int Bone;
        public TimeSpan Time;
        public Matrix Transform;
    }

    /// <summary>
    /// The face's expression from a time in the clip on.
    /// </summary>
    public class AvatarExpressionKeyFrame
    {
        public TimeSpan Time;
        public int Expression;
    }

    /// <summary>
    /// Plays a custom clip; its position is moved by the animation that applies it.
    /// </summary>
    public class CustomAvatarAnimationPlayer : IAvatarAnimation
    {
        public string Name;
        public IList<Keyframe> Keyframes;
        public IList<AvatarExpressionKeyFrame> ExpressionKeyframes;

        public CustomAvatarAnimationPlayer(string name, TimeSpan length, IList<Keyframe> keyframes, IList<AvatarExpressionKeyFrame> expressionKeyframes)
        {
            Name = name;
            Length = length;
            Keyframes = keyframes;
            ExpressionKeyframes = expressionKeyframes;
        }

        public TimeSpan Length { get; private set; }
        public TimeSpan CurrentPosition { get; set; }
    }

    /// <summary>
    /// The animation applied to an avatar: it plays one clip at a time and switches to a new clip
    /// from its start.
    /// </summary>
    public class AvatarBlendedAnimation : IAvatarAnimation
    {
        IAvatarAnimation current;

        public AvatarBlendedAnimation(IAvatarAnimation startingAnimation)
        {
            current = startingAnimation;
        }

        public TimeSpan Length { get { return current.Length; } }

        public TimeSpan CurrentPosition
        {
            get { return current.CurrentPosition; }
            set { current.CurrentPosition = value; }
        }

        public void Play(IAvatarAnimation animation)
        {
            current = animation;
            current.CurrentPosition = TimeSpan.Zero;
        }

        /// <summary>
        /// Moves the clip on by the elapsed time; it stops exactly at its length unless it loops.
        /// </summary>
        public void Update(TimeSpan elapsedAnimationTime, bool loop)
        {
            TimeSpan position = current.CurrentPosition + elapsedAnimationTime;
            if (position >= current.Length)
                position = loop && current.Length > TimeSpan.Zero ? TimeSpan.FromTicks(position.Ticks % current.Length.Ticks) : current.Length;
            current.CurrentPosition = position;
        }
    }
}
