// Stand-in for the SunBurn renderer (SynapseGaming.LightingSystem), a lighting and scene engine
// that can't be had here. It keeps the scene's objects so that the game can find and move them,
// and renders nothing.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using SynapseGaming.LightingSystem.Rendering;

namespace SynapseGaming.LightingSystem.Core
{
    public enum DetailPreference { Disabled, Low }

    public enum ObjectVisibility { None, Rendered, RenderedAndCastShadows }

    public enum UpdateType { Dynamic }

    public class SunBurnCoreSystem
    {
        public SunBurnCoreSystem(IServiceProvider services, ContentManager content)
        {
        }
    }

    public class SceneState
    {
        public void BeginFrameRendering(Matrix view, Matrix projection, GameTime gameTime, SceneEnvironment environment, FrameBuffers frameBuffers, bool renderingToScreen)
        {
        }

        public void EndFrameRendering()
        {
        }
    }

    public class SceneInterface
    {
        public ObjectManager ObjectManager { get; private set; }
        public AvatarManager AvatarManager { get; private set; }
        public LightManager LightManager { get; private set; }
        public RenderManager RenderManager { get; private set; }
        public ResourceManager ResourceManager { get; private set; }
        public Editor Editor { get; private set; }

        public void CreateDefaultManagers(bool useDeferredRendering, bool usePostProcessing)
        {
            ObjectManager = new ObjectManager();
            AvatarManager = new AvatarManager();
            LightManager = new LightManager();
            RenderManager = new RenderManager();
            ResourceManager = new ResourceManager();
            Editor = new Editor();
        }

        /// <summary>
        /// Hands a scene's objects to the object manager.
        /// </summary>
        public void Submit(object scene)
        {
            foreach (SceneObject obj in ((Scene)scene).Objects)
                ObjectManager.Submit(obj);
        }

        public void Clear()
        {
            ObjectManager.Clear();
            AvatarManager.Clear();
        }

        public void Update(GameTime gameTime)
        {
        }

        public void BeginFrameRendering(SceneState state)
        {
        }

        public void EndFrameRendering()
        {
        }
    }

    public class LightManager
    {
        public void Clear()
        {
        }
    }

    public class ResourceManager
    {
        public void AssignOwnership(object obj)
        {
        }
    }

    public class Editor
    {
        public bool EditorAttached { get { return false; } }
    }
}

namespace SynapseGaming.LightingSystem.Rendering
{
    using SynapseGaming.LightingSystem.Core;

    /// <summary>
    /// Shows no splash: DisplayComplete turns true once it has been drawn.
    /// </summary>
    public class SplashScreenGameComponent : DrawableGameComponent
    {
        public static bool DisplayComplete { get; private set; }

        public SplashScreenGameComponent(Game game)
            : base(game)
        {
        }

        public override void Draw(GameTime gameTime)
        {
            DisplayComplete = true;
        }
    }

    public class FrameBuffers
    {
        public FrameBuffers(DetailPreference a, DetailPreference b)
        {
        }
    }

    public class ContentRepository
    {
    }

    public class SceneEnvironment
    {
    }

    public class Scene
    {
        public List<SceneObject> Objects = new List<SceneObject>();
    }

    public class RenderableMesh
    {
        public object Effect { get; set; }
    }

    public class SceneObject
    {
        public string Name;
        public Matrix World = Matrix.Identity;
        public ObjectVisibility Visibility = ObjectVisibility.Rendered;
        public List<RenderableMesh> Meshes = new List<RenderableMesh>();

        public IList<RenderableMesh> RenderableMeshes { get { return Meshes; } }
    }

    public class Avatar
    {
        public Avatar(AvatarRenderer renderer, AvatarDescription description)
        {
        }

        public UpdateType UpdateType { get; set; }
        public ObjectVisibility Visibility { get; set; }
        public Matrix World { get; set; }
        public void ApplyAnimation(IAvatarAnimation animation)
        {
        }
    }

    public class ObjectManager
    {
        readonly List<SceneObject> objects = new List<SceneObject>();

        public void Submit(SceneObject obj)
        {
            objects.Add(obj);
        }

        public void Clear()
        {
            objects.Clear();
        }

        public bool Find<T>(string name, bool searchChildren, out T obj) where T : class
        {
            obj = objects.Find(o => o.Name == name) as T;
            return obj != null;
        }
    }

    public class AvatarManager
    {
        public readonly List<Avatar> Avatars = new List<Avatar>();

        public void Submit(Avatar avatar)
        {
            Avatars.Add(avatar);
        }

        public void Clear()
        {
            Avatars.Clear();
        }
    }

    public class RenderManager
    {
        /// <summary>
        /// Renders nothing here, where SunBurn's render manager draws the scene it has been given.
        /// </summary>
        public void Render()
        {
        }
    }
}

namespace SynapseGaming.LightingSystem.Effects.Forward
{
    using Microsoft.Xna.Framework.Content;

    /// <summary>
    /// A mesh's lighting effect; it only keeps its diffuse map, as nothing is rendered.
    /// </summary>
    public class LightingEffect
    {
        [ContentSerializerIgnore]
        public Texture2D DiffuseMapTexture { get; set; }
    }
}
