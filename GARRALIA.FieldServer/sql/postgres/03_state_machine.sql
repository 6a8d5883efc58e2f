-- State machine storage (033): states, workflows, transitions, tracked features and their state
-- history, and the working tables and views the browse queries read.
CREATE EXTENSION IF NOT EXISTS "uuid-ossp";

CREATE TABLE IF NOT EXISTS cp_workflow (
    id              uuid PRIMARY KEY,
    name            text NOT NULL,
    workflow_config text
);

CREATE TABLE IF NOT EXISTS cp_state (
    id           uuid PRIMARY KEY,
    name         text NOT NULL,
    state_config text
);

CREATE TABLE IF NOT EXISTS cp_transitionspec (
    id                uuid PRIMARY KEY,
    workflow_id       uuid NOT NULL REFERENCES cp_workflow (id),
    name              text,
    transition_config text,
    type              text,
    from_state_id     uuid NOT NULL REFERENCES cp_state (id)
);

CREATE TABLE IF NOT EXISTS cp_featurespec (
    id          uuid PRIMARY KEY,
    workflow_id uuid REFERENCES cp_workflow (id),
    name        text NOT NULL
);

CREATE TABLE IF NOT EXISTS cp_feature (
    id             uuid PRIMARY KEY,
    featurespec_id uuid NOT NULL REFERENCES cp_featurespec (id),
    pk_id          text NOT NULL
);

CREATE TABLE IF NOT EXISTS cp_temp_bundle (
    id          uuid PRIMARY KEY,
    bundle_name text NOT NULL
);

CREATE TABLE IF NOT EXISTS cp_featurestate (
    id         uuid PRIMARY KEY,
    feature_id uuid NOT NULL REFERENCES cp_feature (id),
    timestamp  timestamp(6) NOT NULL,
    user_name  text,
    metadata   text,
    projectid  uuid,
    owner      text,
    bundle_id  uuid,
    state_id   uuid NOT NULL REFERENCES cp_state (id),
    team_names text
);
CREATE INDEX IF NOT EXISTS cp_featurestate_feature ON cp_featurestate (feature_id, timestamp);

CREATE TABLE IF NOT EXISTS cp_processingnote (
    id                 uuid PRIMARY KEY,
    feature_id         uuid NOT NULL REFERENCES cp_feature (id),
    created_by         text NOT NULL,
    last_modified_by   text,
    created_date       timestamp(6) NOT NULL,
    last_modified_date timestamp(6),
    deleted_date       timestamp(6),
    note               text NOT NULL
);

CREATE TABLE IF NOT EXISTS cp_temp_team (
    feature_id uuid PRIMARY KEY REFERENCES cp_feature (id),
    team_names text
);

CREATE TABLE IF NOT EXISTS cp_temp_current_feature (
    feature_id           uuid PRIMARY KEY,
    pk_id                text,
    tracked_feature_name text,
    featurestate_id      uuid,
    timestamp            timestamp(6),
    merge_date           timestamp(6),
    owner                text,
    user_name            text,
    metadata             text,
    projectid            uuid,
    bundle_id            uuid,
    state_id             uuid,
    bundle_name          text,
    state_name           text,
    workflow_name        text,
    team_names           text
);

CREATE TABLE IF NOT EXISTS cp_temp_feature_to_sync (
    feature_id   uuid PRIMARY KEY,
    time_entered timestamp(6)
);

CREATE TABLE IF NOT EXISTS cp_temp_queryset (
    id           uuid PRIMARY KEY,
    date_entered timestamp(6),
    user_name    text,
    set_type     text,
    config       text,
    is_complete  boolean NOT NULL DEFAULT false,
    set_name     text,
    metadata     text
);

CREATE TABLE IF NOT EXISTS cp_temp_queryset_feature (
    id           uuid PRIMARY KEY DEFAULT uuid_generate_v4(),
    feature_id   uuid NOT NULL,
    set_id       uuid NOT NULL REFERENCES cp_temp_queryset (id),
    is_processed boolean NOT NULL DEFAULT false
);

-- The newest state of every tracked feature, with the names the browse pages show.
CREATE OR REPLACE VIEW cp_current_features AS
SELECT f.id AS feature_id, f.pk_id, fsp.name AS tracked_feature_name, fs.id, fs.timestamp,
       ps.merge_datetime AS merge_date, fs.owner, fs.user_name, fs.metadata, fs.projectid,
       fs.bundle_id, fs.state_id, b.bundle_name, s.name AS state_name, w.name AS workflow_name,
       t.team_names
FROM cp_feature f
JOIN cp_featurespec fsp ON fsp.id = f.featurespec_id
JOIN cp_featurestate fs ON fs.feature_id = f.id
     AND fs.timestamp = (SELECT max(x.timestamp) FROM cp_featurestate x WHERE x.feature_id = f.id)
JOIN cp_state s ON s.id = fs.state_id
LEFT JOIN cp_workflow w ON w.id = fsp.workflow_id
LEFT JOIN cp_temp_bundle b ON b.id = fs.bundle_id
LEFT JOIN cp_temp_team t ON t.feature_id = f.id
LEFT JOIN cp_project_status ps ON ps.id = fs.projectid;

-- The browse pages read the synchronised copy of the current features.
CREATE OR REPLACE VIEW cp_browse_view AS
SELECT feature_id, pk_id, tracked_feature_name, featurestate_id, timestamp, merge_date, owner,
       user_name, metadata, projectid, bundle_id, state_id, bundle_name, state_name,
       workflow_name, team_names
FROM cp_temp_current_feature;

-- The time of the newest state change in every bundle.
CREATE OR REPLACE VIEW cp_newest_bundles AS
SELECT bundle_id, max(timestamp) AS max_timestamp
FROM cp_browse_view
WHERE bundle_id IS NOT NULL
GROUP BY bundle_id;
